/*
 * Drives the in-game chat overlay: it opens or reuses the chat popup, numbers the game's users
 * into list slots, and takes incoming chat from CNetwork. Each message from a muted user is
 * dropped; the user set through SettingShowUser gets a speech bubble, and anyone else fills their
 * own slot. Slots and the bubble hide themselves after a delay through Unity's Invoke by method
 * name. Start must run before any incoming message, because it fills the control references and
 * the user-to-slot map that every display path reads.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class CChildChatUI : CChildUI
{
	private bool quest_send;
	private UIInput uiinput;

	void OnDestroy()
	{
		// The chat handler runs on this component, so it goes with it, unless another screen has
		// set its own since.
		CNetwork pNetwork = CSingletonMono<CNetwork>.Instance;
		if (pNetwork != null && pNetwork.onResponseChatMessage != null && pNetwork.onResponseChatMessage.Target == this)
			pNetwork.onResponseChatMessage = null;
	}

	void Awake()
	{
		
	}

	CVisualControl pVisualControl = null;
	CUserControl pUserControl = null;
	CSoundControl pSoundControl = null;
	CQuestControl pQuestControl = null;
	CGameControl pGameControl = null;
	CDataControl pDataControl = null;

	void Start()
	{
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_VISUAL_CONTROL);
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_START_INIT);
		pSoundControl = (CSoundControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_SOUND_CONTROL);
		pQuestControl = (CQuestControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_QUEST_CONTROL);
		pGameControl = (CGameControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_GAME_CONTROL);
		pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_DATA_CONTROL);

		// Unity names instantiated prefabs with a "(Clone)" suffix, so an existing popup is reused
		// and only tagged with the chatting ID instead of being added twice.
		if (m_CUI.GetUI ("child_chat_game(Clone)") == null) {
			pVisualControl.AddPopupUI ("prefabs/game/", "child_chat_game", EChildID.chatting, "Anchor_Bottom");
		} else {
			m_CUI.SetPopupChildID ("child_chat_game(Clone)", EChildID.chatting);
		}
			
		m_dicFx = pSoundControl.loadAudioSource("chat_effect_fx");

		SettingChatBase();

		// The handler uses only this component's members, so its Target is this component, which
		// is what OnDestroy compares against.
		CSingletonMono<CNetwork>.Instance.onResponseChatMessage = delegate(UserChat chat) {
			if(pUserControl.CheckMute(chat.userid))
				return;

			if(chat.userid.Equals(show_id))
				add_show_chat(chat.userid, chat.nick, chat.icon, chat.color, chat.text, chat.gesture);
			else
				add_list_scroll(chat.userid, chat.nick, chat.icon, chat.color, chat.text, chat.gesture);
		};

		Component comp = m_CUI.GetUI("input_chat");
		if(comp == null)
			return;

		uiinput = comp.GetComponent<UIInput> ();
		
		// Drops any submit handlers already on the input so that submitting goes through
		// fn_send_message alone.
		uiinput.onSubmit.Clear();	
		uiinput.onSubmit.Add(new EventDelegate(this, "fn_send_message"));
		m_CUI.EditButtonTrigger ("input_chat", this, "fn_clean_chat");

		m_CUI.EditButtonTrigger ("btn_gestures", this, "fn_gesture");
	}

	private Dictionary<System.Guid, byte> m_dicUser = new Dictionary<System.Guid, byte>();
	/// <summary>
	/// Gives each distinct user a slot number starting at 1, in list order; users with no info and
	/// repeated IDs are skipped without using up a number. For A, (no info), B, A the result is
	/// A=1, B=2.
	/// </summary>
	private void SettingChatBase()
	{
		List<Guid> list = pGameControl.UserKeyList(pGameControl.bMultiplay ? false : true);
		
		byte num = 1;
		for(byte i=0; i<list.Count; i++)
		{
			CUserInfo user = pGameControl.GetUserInfo(list[i]);
			if(user == null)
				continue;

			if(m_dicUser.ContainsKey(user.UserID))
				continue;
			
			m_dicUser.Add(user.UserID, num++);
		}
		
		// All four slots start hidden and appear only when their user speaks.
		for(byte i=1; i<=4; i++)
			m_CUI.ActiveUI (m_CUI.SbString("element_chat", i), false, true);
	}
	
	private Dictionary<string, AudioSource> m_dicFx = new Dictionary<string, AudioSource>();
	private void play_fx_oneshot(string name)
	{
		if(!m_dicFx.ContainsKey(name))
			return;
		
		pSoundControl.PlayOneShot (m_dicFx[name]);
	}

	/// <summary>
	/// Senders missing from the slot map are ignored.
	/// </summary>
	private void add_list_scroll(Guid userid, string nick, int icon, byte color, string text, int gesture = 0)
	{
		if(!m_dicUser.ContainsKey(userid))
			return;

		byte number = m_dicUser[userid];
		m_CUI.ActiveUI (m_CUI.SbString("element_chat", number), true, true);
		
		if(Table.Icon.ContainsKey(icon))
			m_CUI.EditUISprite (m_CUI.SbString("element_icon_user", number), Table.Icon[icon].sprite);

		Color col = Color.white;
		// An out-of-range colour index keeps white; with 3 colours and color 5, the background
		// stays white.
		if(pDataControl.listColorSet.Count > color)
			col = (Color)pDataControl.listColorSet [color];
		m_CUI.SetColor (m_CUI.SbString("element_icon_bg", number), col, false);

		m_CUI.EditUILabelText (m_CUI.SbString("element_nick_user", number), nick);

		bool is_gesture = Table.Gesture.ContainsKey(gesture);
		// A gesture that is known to the table replaces the text, and the text label is emptied so
		// that an earlier message does not show beside it.
		if (is_gesture) {
			m_CUI.ActiveUI (m_CUI.SbString("element_chat_gesture", number), true, true);
			m_CUI.EditUISprite (m_CUI.SbString("element_chat_gesture", number), Table.Gesture [gesture].image);
			m_CUI.EditUILabelText (m_CUI.SbString("element_chat_text", number), string.Empty);
		} else {
			m_CUI.ActiveUI (m_CUI.SbString("element_chat_gesture", number), false, true);
			m_CUI.EditUILabelText (m_CUI.SbString("element_chat_text", number), text);
		}

		// Cancelling first restarts the 3-second timer, so a user who keeps talking keeps their
		// slot visible; HideChatElem1 to HideChatElem4 match slot numbers 1 to 4.
		CancelInvoke (m_CUI.SbString("HideChatElem", number));
		Invoke( m_CUI.SbString("HideChatElem", number), 3f);
	}

	private Guid show_id = Guid.Empty;
	private readonly Vector2 base_size = new Vector2(180f, 70f);

	private void add_show_chat(Guid userid, string nick, int icon, byte color, string text, int gesture = 0)
	{
		if(!m_dicUser.ContainsKey(userid))
			return;
		
		bool is_gesture = Table.Gesture.ContainsKey(gesture);
		
		m_CUI.ActiveUI ("group_comment", true, true);
		
		// Each new bubble message pushes the 3.5-second hide back.
		CancelInvoke ("HideChatShow");
		Invoke( "HideChatShow", 3.5f);
		
		if (is_gesture) {
			m_CUI.ActiveUI ("gesture_user_comment", true, true);
			m_CUI.ActiveUI ("txt_user_comment", false, true);
			
			m_CUI.EditUISprite ("gesture_user_comment", Table.Gesture [gesture].image);
			m_CUI.EditUISpriteSize("bg_user_comment", (int)base_size.x, (int)base_size.y);
		} else {
			m_CUI.ActiveUI ("gesture_user_comment", false, true);
			m_CUI.ActiveUI ("txt_user_comment", true, true);
			
			m_CUI.EditUILabelText ("txt_user_comment", text);
			
			UILabel comp = (UILabel)m_CUI.GetUI("txt_user_comment");
			if(comp == null)
				return;
			
			// The bubble grows by the label's printed height minus 16. A printed height of 40
			// gives 24, so the background becomes 180 by 94.
			int line = Mathf.FloorToInt(comp.printedSize.y) - 16;
			m_CUI.EditUISpriteSize("bg_user_comment", (int)base_size.x, (int)(base_size.y + line));
		}
	}

	private void HideChatShow()
	{
		m_CUI.ActiveUI ("group_comment", false, true);
	}

	private void HideChatElem1()
	{
		m_CUI.ActiveUI("element_chat1", false ,true);
	}

	private void HideChatElem2()
	{
		m_CUI.ActiveUI("element_chat2", false ,true);
	}

	private void HideChatElem3()
	{
		m_CUI.ActiveUI("element_chat3", false ,true);
	}

	private void HideChatElem4()
	{
		m_CUI.ActiveUI("element_chat4", false ,true);
	}

	/// <summary>
	/// Toggles the gestures panel: if it is already open it is removed, otherwise it is added and
	/// the button art is switched.
	/// </summary>
	void fn_gesture()
	{
		if(m_CUI.GetActiveUI("child_gestures(Clone)"))
		{
			m_CUI.RemovePopupUI("child_gestures(Clone)", true);
			return;
		}

		m_CUI.AddChildUI (EChildID.gestures);

		m_CUI.EditUISprite ("btn_gestures_bg", "chat_button_gestures_02");
	}

	void fn_send_message()
	{
		if(uiinput == null)
			return;

		// Whitespace-only input is not sent; other input is sent as typed, without trimming.
		if(string.IsNullOrEmpty(uiinput.value.Trim()))
			return;

		CSingletonMono<CNetwork>.Instance.chatMessage (uiinput.value);		
		uiinput.value = string.Empty;

		//Quest
		if(quest_send)
			return;

		quest_send = true;
		pQuestControl.process_ment_ingame ();
	}

	void fn_clean_chat()
	{
		Component comp = m_CUI.GetUI("input_chat");
		if(comp == null)
			return;

		// Re-reads the input component before clearing both its placeholder and its current text.
		uiinput = comp.GetComponent<UIInput>();
		uiinput.defaultText = string.Empty;
		uiinput.value = string.Empty;
	}

	/// <summary>
	/// Routes the message like the network handler but skips the mute check, and passes colour
	/// index 0 and gesture id 0.
	/// </summary>
	public void NonNetworkChatMessage(Guid userid, string nick, int icon, string text)
	{
		if(userid.Equals(show_id))
			add_show_chat(userid, nick, icon, 0, text, 0);
		else
			add_list_scroll(userid, nick, icon, 0, text, 0);
	}

	/// <summary>
	/// Until this is called, show_id is Guid.Empty.
	/// </summary>
	public void SettingShowUser(Guid userid)
	{
		show_id = userid;
	}

	/// <summary>
	/// Rebuilds the slot map from the given list, with numbering restarting at 1. Unlike
	/// SettingChatBase, it does not hide the slots.
	/// </summary>
	public void SettingChatTutorial(List<Guid> list)
	{
		m_dicUser.Clear ();

		byte num = 1;
		for(byte i=0; i<list.Count; i++)
		{
			CUserInfo user = pGameControl.GetUserInfo(list[i]);
			if(user == null)
				continue;
			
			if(m_dicUser.ContainsKey(user.UserID))
				continue;
			
			m_dicUser.Add(user.UserID, num++);
		}
	}

	/// <summary>
	/// Stops the pending hide for the user's slot, so a tutorial line stays on screen until
	/// something hides it.
	/// </summary>
	public void CancelHideTutorial(Guid userid)
	{
		if(!m_dicUser.ContainsKey(userid))
			return;

		byte number = m_dicUser[userid];
		CancelInvoke (m_CUI.SbString("HideChatElem", number));
	}

	public override bool Escape()
	{
		return false;
	}
}
