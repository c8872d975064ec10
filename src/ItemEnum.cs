// 아이템 테이블 분류 enum
// The numbers are the bytes and shorts of item.bytes, overlap.bytes and itemtrigger.bytes; the
// names of e_layer are also the names of the character's sprite objects (layer_hair1, layer_face...).

/// <summary>
/// Item.classification, Overlap.Classification and Overlap.Hide.
/// </summary>
public enum e_layer : short
{
	layer_skin_body			= 1,
	layer_face				= 2,
	layer_underwear_bragier	= 3,
	layer_underwear_pants	= 4,
	layer_socks				= 5,
	layer_shoes				= 6,
	layer_bottoms			= 7,
	layer_top				= 8,
	layer_dress				= 9,
	layer_skin_head			= 10,	// 스킨 (CChildCoordiUI: classification 10 고르면 스킨세트 적용)
	layer_jacket			= 11,
	layer_bracelet			= 12,
	layer_hair				= 13,
	layer_hair_acc			= 14,
	layer_face_acc			= 15,
}

/// <summary>
/// Item.parts_menu, and the menu byte of the inventory (CUser.AddInvenItem).
/// </summary>
public enum e_menu : byte
{
	none					= 0,
	menu_base				= 1,
	menu_inners				= 2,
	menu_outers				= 3,
	menu_shoes				= 4,
	menu_others				= 5,
	menu_body				= 6,	// parts_menu 0 (몸)
}

/// <summary>
/// CDataControl.GetPart.
/// </summary>
public enum e_parts : byte
{
	parts_body				= 0,
	parts_hair				= 1,
	parts_top				= 2,
	parts_bottoms			= 3,
	parts_shoes				= 4,
	parts_accessory			= 5,
}

/// <summary>
/// Item.category: the collection section (btn_part_N) and the index of its type text.
/// </summary>
public enum e_collect : byte
{
	none					= 0,
	parts_hair				= 1,
	parts_top				= 2,
	parts_bottoms			= 3,
	parts_onepiece			= 4,
	parts_outer				= 5,
	parts_socks				= 6,
	parts_shoes				= 7,
	parts_accessory			= 8,
	parts_sticker			= 9,
	parts_profile			= 10,
}

/// <summary>
/// ItemTrigger.trigger: reverse hides the event item's layer while worn; any other value but
/// none puts the event item on.
/// </summary>
public enum e_trigger : byte
{
	none					= 0,
	reverse					= 1,
}

/// <summary>
/// 코디룸 모드
/// </summary>
public enum e_swapmode
{
	coordi					= 0,
	sticker					= 1,
}
