// 퀘스트 테이블 분류 enum
// The numbers are Quest.questgroup, Quest.questtype and Quest.rewardtype of quest.bytes.

/// <summary>
/// Quest.questgroup: special quests are never drawn, replaced or coloured by slot.
/// </summary>
public enum e_questgroup : byte
{
	special					= 4,
}

/// <summary>
/// Quest.questtype. A finished game counts for 101 + CDefine.EGAME.
/// </summary>
public enum e_questtype : short
{
	read_game_guide			= 1,

	play_standard			= 101,
	play_draft				= 102,
	play_alien				= 103,

	social_friend_play		= 201,
	social_ment_ingame		= 202,
	social_ment_lobby		= 203,
	social_get_poke			= 204,

	style_equip_type		= 301,
}

/// <summary>
/// Quest.rewardtype.
/// </summary>
public enum e_rewardtype : byte
{
	powder					= 1,
	ticket					= 2,
	item					= 3,
}
