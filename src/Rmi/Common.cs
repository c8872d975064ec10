using UnityEngine;
using System.Collections.Generic;
using ZNet;

namespace Rmi
{
	/// <summary>
	/// Message codes shared with the server. Both sides must use the same numbers, so inserting or
	/// renumbering a code shifts every code after it.
	/// </summary>
	public class Define
	{
		/// <summary>
		/// Codes 0 to 37 are client requests. Each has a matching response starting at 38.
		/// </summary>
		public const PacketType sync_message = (PacketType)0;			// 딜레이 메시지(비동기)
		public const PacketType return_message = (PacketType)1;		// 딜레이 메시지(비동기)
		public const PacketType request_chat_message = (PacketType)2;		// 일반 채팅 [클라->서버]
		public const PacketType request_chat_gesture = (PacketType)3;		// 제스쳐 채팅 [클라->서버]
		public const PacketType request_login = (PacketType)4;		// 로그인 요청
		public const PacketType request_user_create = (PacketType)5;		// 유저 생성 요청
		public const PacketType request_user_info = (PacketType)6;		// 유저 정보 요청
		public const PacketType request_user_update = (PacketType)7;		// 유저 정보 갱신 요청
		public const PacketType request_friend_reqlist = (PacketType)8;		// 친구 요청 목록 요청
		public const PacketType request_friend_reqprocess = (PacketType)9;		// 친구 요청 처리 요청
		public const PacketType request_friend_reqfriend = (PacketType)10;		// 친구 요청 발송 요청
		public const PacketType request_friend_access = (PacketType)11;		// 친구 방문 요청
		public const PacketType request_friend_poke = (PacketType)12;		// 친구 찌르기 요청
		public const PacketType request_friend_kick = (PacketType)13;		// 친구 삭제 요청
		public const PacketType request_friend_vote = (PacketType)14;     // 친구 평가 요청
		public const PacketType request_friend_report = (PacketType)15;		// 친구 신고 요청
		public const PacketType request_daily_rank = (PacketType)16; //일일 랭킹 정보
		public const PacketType request_go_lobby = (PacketType)17;		// 로비 진입 요청
		public const PacketType request_room_make = (PacketType)18;		// 방 생성 요청
		public const PacketType request_room_join = (PacketType)19;		// 방 참가 요청(인원수 초과 체크)
		public const PacketType request_room_out = (PacketType)20;		// 방 퇴장 요청
		public const PacketType request_room_list = (PacketType)21;		// 방 리스트 요청
		public const PacketType request_room_info = (PacketType)22;		// 방 정보 요청 또는 방 취소 요청
		public const PacketType request_room_state = (PacketType)23;		// 레디 요청 또는 강퇴 요청
		public const PacketType request_room_start = (PacketType)24;		// 게임 시작 요청
		public const PacketType request_equip_item = (PacketType)25;		// 아이템 장착/해제(복장만 해당)
		public const PacketType request_score = (PacketType)26;		// 점수 갱신
		public const PacketType request_game_result = (PacketType)27;		// 게임 결과
		public const PacketType request_sticker = (PacketType)28;		// 스티커 사용하기
		public const PacketType request_sticker_remove = (PacketType)29;		// 스티커 제거하기
		public const PacketType request_cash_key = (PacketType)30;		// 캐쉬구매
		public const PacketType request_cash_process = (PacketType)31;		// 캐쉬 결제 모두 완료
		public const PacketType request_gacha_adstime = (PacketType)32;     // 광고 시청 요청
		public const PacketType request_gacha_item = (PacketType)33;		// 뽑기사용 하기
		public const PacketType request_buy_item = (PacketType)34;		// 상점-아이템 구매
		public const PacketType request_quest_reward = (PacketType)35;		// 미션 보상
		public const PacketType request_tran_login = (PacketType)36;     // 서버간 이동 로그인 요청
		public const PacketType request_time_now = (PacketType)37;		// 서버 시간 요청

		/// <summary>
		/// Responses occupy 38 to 70. Most request/response pairs differ by 37, e.g. request_login
		/// 4 and response_login 41. The room_ready and game_start responses break this pattern:
		/// request_room_start is 24, but response_game_start is 58.
		/// </summary>
		public const PacketType response_alarm_server = (PacketType)38;		// 서버알림(${\t} : \t->|, ${\n} : \n 유니코드 변환) : 딜레이 전송
		public const PacketType response_chat_message = (PacketType)39;		// 일반 채팅 [서버->클라]
		public const PacketType response_chat_gesture = (PacketType)40;       	// 제스쳐 채팅 [서버->클라]
		public const PacketType response_login = (PacketType)41;     // 로그인 요청 결과(결과: kResult)
		public const PacketType response_user_create = (PacketType)42;		// 유저 생성 결과(결과: kResult)
		public const PacketType response_user_info = (PacketType)43;		// 유저 정보 응답(UserData)
		public const PacketType response_user_update = (PacketType)44;		// 유저 정보 갱신 결과(결과: kResult)
		public const PacketType response_friend_reqlist = (PacketType)45;		// 친구 요청 목록 응답(List -> [UserData])
		public const PacketType response_friend_reqprocess = (PacketType)46;		// 친구 요청 처리 결과(결과: kResult)
		public const PacketType response_friend_reqfriend = (PacketType)47;		// 친구 요청 발송 결과(결과: kResult)
		public const PacketType response_friend_access = (PacketType)48;		// 친구 목록(List -> [FriendData])
		public const PacketType response_friend_poke = (PacketType)49;		// 친구 찌르기 发送结果(결과: kResult)
		public const PacketType response_friend_kick = (PacketType)50;		// 친구 삭제 요청 결과(결과: kResult)
		public const PacketType response_friend_vote = (PacketType)51;		// 친구 평가 요청 결과(결과: kResult)
		public const PacketType response_friend_report = (PacketType)52;		// 친구 신고 요청 결과(결과: kResult)
		public const PacketType response_daily_rank = (PacketType)53;       // 일일 랭킹
		//3단계
		public const PacketType response_room_list = (PacketType)54;		// 방 리스트 (방<-RoomData)
		public const PacketType response_room_info = (PacketType)55;		// 방 정보 및 방 참가 응답 (방->RoomData, 결과: kResult)
		public const PacketType response_room_state = (PacketType)56;		// 방 정보 갱신 요청 및 방 정보 갱신(결과: kResult, 유저<-UserData, 방->RoomData)
		public const PacketType response_room_ready = (PacketType)57;		// [없음]
		public const PacketType response_game_start = (PacketType)58;		// 게임 시작 신호
		public const PacketType response_equip_item = (PacketType)59;		// 유저 복장 정보 응답(결과: kResult, 유저<-UserData{장착정보})
		public const PacketType response_score = (PacketType)60;		// 점수 응답
		public const PacketType response_game_result = (PacketType)61;		// 게임 결과
		public const PacketType response_sticker = (PacketType)62;		// 스티커 추가 결과(Index: kResult, Num : codig_image)
		public const PacketType response_sticker_remove = (PacketType)63;		// 스티커 제거 결과(결과: kResult)
		public const PacketType response_cash_key = (PacketType)64;		// 캐쉬구매 결과(결과: kResult, Value : CashData)
		public const PacketType response_cash_process = (PacketType) 65;		// 캐쉬 결제 완료(결과: kResult) 
		public const PacketType response_gacha_item = (PacketType)66;       // 뽑기 결과
		public const PacketType response_buy_item = (PacketType)67;		// 상점 구매 결과(결과: ResultUserData)
		public const PacketType response_quest_reward = (PacketType)68;		// 미션 보상 결과(Value: kResult)
		public const PacketType response_tran_login = (PacketType)69;     // 서버간 이동 로그인응답(결과: kResult)
		public const PacketType response_time_now = (PacketType)70;		// 서버시간

		/// <summary>
		/// Codes 71 to 74 have no inline description and are not request/response pairs.
		/// </summary>
		public const PacketType room_lobby_makeroom = (PacketType)71;
		public const PacketType room_lobby_joinroom = (PacketType)72;
		public const PacketType room_lobby_outroom = (PacketType)73;
		public const PacketType room_lobby_statusroom = (PacketType)74;

		/// <summary>
		/// Server-to-server notice, so no client request pairs with it.
		/// </summary>
		public const PacketType server_to_alarm = (PacketType)75;     // 서버-서버 공지알림 [서버->서버:어드민]

		/// <summary>
		/// The highest code in use is 76. A new code would follow it.
		/// </summary>
		public const PacketType bug_report = (PacketType)76;		// 버그 리포트

	}

}
