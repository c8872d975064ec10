/*
 * Wraps one CUser record, created during the loading scene with the device ID as its login ID, and
 * exposes its currency, quests, inventory, friends, pokes, mutes, ads timer and tutorials through
 * small accessors. Most methods first check m_pUser and return 0, false or null, or do nothing,
 * while no user exists. LoginSelect, LoginType, CheckUserID, SaveNickName and the properties at
 * the end read m_pUser without that check, so they need OnLoadControl or CreateUser to have run
 * first. Daily quest limits compare integer keys built from today's date in "yyMMdd" form.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CUserControl : CControl
{
	/// <summary>
	/// The one user record behind every accessor here; it stays null until CreateUser runs.
	/// </summary>
	CUser m_pUser;

	//! constructor
	public CUserControl( EControlID eControlID, float fUpdateTime ) : base( eControlID, fUpdateTime ) { }

	//! 소멸자 - 외부 참조 관리
	public override void OnDestroy()
	{
		ClearUser();
	}

	//! 데이터 삭제
	private void ClearUser()
	{
	}

	//! 기본 설정
	public override void Init()
	{
		// Init only reports load completion to CClient; the user itself is created later, in
		// OnLoadControl.
		CSingleton<CClient>.Instance.AddControlLoadComplete();
	}

	//! Control 처리 - 로딩 씬에서 불림
	public override void OnLoadControl()
	{
		// Creates the user only when none exists, so repeated loading-scene calls keep the current
		// user and its state.
		if( m_pUser == null )
		{
			CreateUser();
		}
	}

	//! 매턴마다 실행
	public override void Update()
	{
	}

	public void CreateUser()
	{
		m_pUser = new CUser();
		// The login ID starts as the device ID held by CGlobalUI; SetLoginId passes later login
		// details to UpdateLoginInfo.
		m_pUser.strID = CSingleton<CGlobalUI>.Instance.m_strDeviceID;
	}

	public CUser GetUser()
	{
		return m_pUser;
	}

	public void SetLoginId( byte logintype, string loginid )
	{
		if( m_pUser == null )
			return;
		m_pUser.UpdateLoginInfo( logintype, loginid );
	}

	public bool LoginSelect()
	{
		// This has no null check and throws NullReferenceException if called before CreateUser;
		// LoginType below behaves the same.
		return m_pUser.bLoginSelect;
	}

	public void LoginTranslate( bool value )
	{
		if( m_pUser == null )
			return;
		m_pUser.bLoginSelect = value;
	}

	public byte LoginType()
	{
		return m_pUser.btLoginType;
	}

	public CUserInfo GetUserInfo()
	{
		if( m_pUser == null )
		{
			return null;
		}

		return m_pUser.pUserInfo;
	}

	public List<CQuest> GetQuestList()
	{
		if( m_pUser == null )
		{
			return null;
		}

		return m_pUser.pQuests;
	}

	public void RemoveQuest( int index )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.RemoveQuest( index );

		// Stores today as a yyMMdd integer (two-digit year, month, day), so a later day always
		// gives a larger number within the same century.
		m_pUser.iQuestRemove = int.Parse( DateTime.Now.ToString( "yyMMdd" ) );
	}

	public bool CheckRemoveQuest( int datekey )
	{
		if( m_pUser == null )
		{
			return false;
		}

		// Allows a removal only when the stored key is strictly earlier than datekey; an equal
		// key, meaning a removal already made that day, blocks it.
		if( m_pUser.iQuestRemove >= datekey )
		{
			return false;
		}

		return true;
	}

	public int QuestProcess( int index )
	{
		if( m_pUser == null )
		{
			return 0;
		}

		int result = 0;

		// Returns the count of the first quest whose index matches, or 0 when none matches, so a
		// missing quest looks the same as a zero count.
		for( int i = 0; i < m_pUser.pQuests.Count; i++ )
		{
			if( m_pUser.pQuests[i].m_iQuestIndex == index )
			{
				result = m_pUser.pQuests[i].m_iCount;
				break;
			}
		}

		return result;
	}

	public int GetGold()
	{
		if( m_pUser == null )
		{
			return 0;
		}

		return m_pUser.iGold;
	}

	public void UseGold( int useGold )
	{
		if( m_pUser == null )
		{
			return;
		}

		// No bound is applied here, so the balance goes negative when useGold exceeds it.
		m_pUser.iGold -= useGold;
	}

	public void AddGold( int addGold )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.iGold += addGold;
	}

	public byte GetTicket()
	{
		if( m_pUser == null )
		{
			return 0;
		}

		return m_pUser.btTicket;
	}

	public void AddTicket( byte btAddTicket )
	{
		if( m_pUser == null )
		{
			return;
		}

		// Byte arithmetic wraps in the default unchecked context, so 250 + 10 stores 4.
		m_pUser.btTicket += btAddTicket;
	}

	public int GetPowder()
	{
		if( m_pUser == null )
		{
			return 0;
		}

		return m_pUser.iPowder;
	}

	public void AddPowder( int iAddPowder )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.iPowder += iAddPowder;
	}

	public void UsePowder( int iUsePowder )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.iPowder -= iUsePowder;
	}

	public void UpdateAsset( RemoteClass.UserAssets asset )
	{
		if( m_pUser == null )
		{
			return;
		}

		// Replaces the local totals with the values in asset instead of adding to them.
		m_pUser.iGold = asset.gold;
		m_pUser.iPowder = asset.powder;
		m_pUser.btTicket = asset.ticket;
	}

	public bool CheckInvenItem( int index )
	{
		if( m_pUser == null )
		{
			return false;
		}

		return m_pUser.CheckInvenItem( index );
	}

	public void AddInvenItem( int index, byte menu, byte part )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.AddInvenItem( index, menu, part );
	}

	public List<int> GetInvenItem( byte menu, byte part )
	{
		if( m_pUser == null )
		{
			return null;
		}

		return m_pUser.GetInvenItems( menu, part );
	}

	public void UpdateItemView( int index, bool view )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.UpdateItemView( index, view );
	}

	public bool CheckItemView( int index )
	{
		if( m_pUser == null )
		{
			return false;
		}

		// An item with no entry in dicView counts as visible; only a stored false hides it.
		if( !m_pUser.dicView.ContainsKey( index ) )
		{
			return true;
		}

		return m_pUser.dicView[index];
	}

	public void ResetInvenItem()
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.ResetInvenItem();
	}

	public bool CheckInvenIcon( int index )
	{
		if( m_pUser == null )
		{
			return false;
		}

		return m_pUser.CheckInvenIcon( index );
	}

	public bool CheckInvenSticker( int index )
	{
		if( m_pUser == null )
		{
			return false;
		}

		return m_pUser.CheckInvenSticker( index );
	}

	public bool CheckUserID( Guid userid )
	{
		// Goes through the UserID property, which reads m_pUser without a null check.
		return UserID.Equals( userid );
	}

	public void SaveNickName( string nick )
	{
		// An empty nick, a missing user or missing user info stops the method before anything is
		// saved or sent.
		if( string.IsNullOrEmpty( nick ) )
		{
			return;
		}

		if( m_pUser == null )
		{
			return;
		}

		if( m_pUser.pUserInfo == null )
		{
			return;
		}

		m_pUser.pUserInfo.Nick = nick;

		// The nick is saved locally with the account first, then the network request to create the
		// user is sent with the same nick.
		CSingleton<CFileControl>.Instance.SaveAccount();

		CSingletonMono<CNetwork>.Instance.RequestUserCreate( UserID, nick );
	}

	public void UpdateModeLocal()
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.UpdateModeLocal();
	}

	public void UpdateNetUserID( Guid userid )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.UpdateNetUserID( userid );
	}

	public void UpdateNetUserInfo( RemoteClass.SCUserInfo pNetUser )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.UpdateNetUserInfo( pNetUser );
	}

	public void UpdateNetFriendReq( List<RemoteClass.UserDataSync> list )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.UpdateNetFriendReq( list );
	}

	public void UpdateNetFriendAccess( List<RemoteClass.SCAccess> list )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.UpdateNetFriendAccess( list );
	}

	public void UpdateQuest( int index )
	{
		if( m_pUser == null )
		{
			return;
		}

		int datekey = int.Parse( DateTime.Now.ToString( "yyMMdd" ) );

		// Skips when a quest update already happened today or later, or when the user already has
		// three quests; AddQuest checks only the three-quest limit, so it can add on a day this
		// method refuses.
		if( m_pUser.iQuestDate >= datekey || m_pUser.Questcount >= 3 )
		{
			return;
		}

		m_pUser.UpdateQuest( index, datekey );
	}

	public void AddQuest( int index )
	{
		if( m_pUser == null )
		{
			return;
		}

		if( m_pUser.Questcount >= 3 )
		{
			return;
		}

		int datekey = int.Parse( DateTime.Now.ToString( "yyMMdd" ) );

		m_pUser.UpdateQuest( index, datekey );
	}

	public int GetPoint()
	{
		if( m_pUser == null )
		{
			return 0;
		}

		if( m_pUser.pUserInfo == null )
		{
			return 0;
		}

		return m_pUser.pUserInfo.RankPoint;
	}

	public void SetPoint( int point )
	{
		if( m_pUser == null )
		{
			return;
		}

		if( m_pUser.pUserInfo == null )
		{
			return;
		}

		m_pUser.pUserInfo.RankPoint = point;
	}

	public void AddPoint( int point )
	{
		if( m_pUser == null )
		{
			return;
		}

		if( m_pUser.pUserInfo == null )
		{
			return;
		}

		m_pUser.pUserInfo.AddPoint( point );
	}

	public void ResetRank()
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.ResetRank();
	}

	public bool CheckFriend( Guid userid )
	{
		if( m_pUser == null )
		{
			return false;
		}

		if( m_pUser.pFriends.Count == 0 )
		{
			return false;
		}

		bool result = false;

		for( int i = 0; i < m_pUser.pFriends.Count; i++ )
		{
			if( m_pUser.pFriends[ i ].UserID.Equals( userid ) )
			{
				result = true;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// 친구 요청 취소
	/// </summary>
	public void CancelFriendRequest( Guid userid )
	{
		if( m_pUser == null )
		{
			return;
		}

		int index = -1;

		for( int i = 0; i < m_pUser.pRequests.Count; i++ )
		{
			if( m_pUser.pRequests[i].UserID.Equals( userid ) )
			{
				index = i;
				break;
			}
		}

		if( index < 0 )
		{
			return;
		}

		m_pUser.pRequests.RemoveAt( index );
	}

	public void AcceptFriendRequest( Guid userid )
	{
		if( m_pUser == null )
		{
			return;
		}

		// If the user is already a friend, the method returns and the pending request stays in
		// pRequests.
		if( CheckFriend( userid ) )
		{
			return;
		}

		int index = -1;

		for( int i = 0; i < m_pUser.pRequests.Count; i++ )
		{
			if( m_pUser.pRequests[i].UserID.Equals( userid ) )
			{
				index = i;
				break;
			}
		}

		if( index < 0 )
		{
			return;
		}

		// The request entry itself moves to pFriends; it is added before RemoveAt because index
		// points into pRequests.
		m_pUser.pFriends.Add( m_pUser.pRequests[index] );

		m_pUser.pRequests.RemoveAt( index );
	}

	public List<Guid> FriendsGuid()
	{
		if( m_pUser == null )
		{
			return null;
		}

		// A new list is built on each call, so changing it does not affect pFriends.
		List<Guid> list = new List<Guid>();

		for( int i = 0; i < m_pUser.pFriends.Count; i++ )
		{
			list.Add( m_pUser.pFriends[i].UserID );
		}

		return list;
	}

    /// <summary>
	/// 친구에게 찌르기를 했는지
	/// </summary>
	public bool CheckPoke( Guid friendid )
    {
		if( m_pUser == null )
		{
			return false;
		}

		return m_pUser.CheckPoke( friendid );
    }

	public void AddPoke( Guid friendid )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.AddPoke( friendid );
	}

	public bool CheckMute( Guid friendid )
	{
		if( m_pUser == null )
		{
			return false;
		}

		return m_pUser.CheckMute( friendid );
	}

	public void ProcessMute( Guid friendid )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.ProcessMute( friendid );
	}

	/// <summary>
	/// 광고 시청이 가능한 상태인지 체크
	/// </summary>
	public bool CheckAdsTime()
	{
		if( m_pUser == null )
		{
			return false;
		}

		return m_pUser.CheckAdsTime();
	}

	/// <summary>
	/// 광고 시청 시간을 업데이트
	/// </summary>
	public void UpdateAdsTime()
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.UpdateAdsTime();
	}

	public bool CheckClearTutorial( byte group )
	{
		if( m_pUser == null )
		{
			// With no user, every tutorial reports as cleared, unlike the other checks, which
			// return false.
			return true;
		}

		//튜토리얼은 모든 유저가 무조건 한번이라도 봐야한다. 업데이트로 인해 튜토리얼 테이블 데이터가 변경되는 경우 문제가 발생할 수 있으므로 테이블 유효성은 신경 쓰지 않는다.
		return m_pUser.listTutorial.Exists( x=> x == group );
	}

	public void SetClearTutorial( byte group )
	{
		if( m_pUser == null )
		{
			return;
		}

		m_pUser.ClearTutorial( group );
	}

	#region - Get - Set

	/// <summary>
	/// None of these properties checks m_pUser, so each throws if read before CreateUser.
	/// </summary>
	public Guid UserID
	{
		get
		{
			return m_pUser.UserID;
		}
	}

	public string LoginID
	{
		get
		{
			return m_pUser.strID;
		}
	}

	public int UserGold
	{
		get
		{
			return m_pUser.iGold;
		}
	}

	public int FriendCount
	{
		get
		{
			return m_pUser.FriendCount;
		}
	}

	public bool ModeLocal
	{
		get
		{
			return m_pUser.bModeLocal;
		}
	}

	#endregion
}
