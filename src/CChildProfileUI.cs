/*
 * Shows the current user's profile in a popup, fills its labels from the user info and lets the
 * user pick a new icon and border color in separate popups. The chosen values wait in select_icon
 * and select_color and only reach the user info when the save is confirmed. Saving copies the
 * label texts back into the user info, sends an update request, and then either saves the account
 * locally and refreshes the main UI, or shows a failure popup. Start must run first because it
 * caches the controls that the event handlers use.
 */
using UnityEngine;

/// <summary>
/// 프로필 툴립 메인
/// </summary>
public class CChildProfileUI : CChildUI
{
	/// <summary>
	/// Set to false in Start and after a save, and to true by fn_mode_edit, which returns early
	/// while it is already true.
	/// </summary>
	private bool mode_edit = false;

	/// <summary>
	/// Pending color index into pDataControl.listColorSet. Start loads it from the user,
	/// fn_select_color changes it, and it is written to the user only in fn_save_profile.
	/// </summary>
	private byte select_color = 0;
	/// <summary>
	/// Pending icon key into Table.Icon. Start loads it from the user and it is written back only
	/// on save, so closing without saving discards the choice.
	/// </summary>
	private int select_icon = 101;

	/*---------시작 매서드-------------*/
	public CChildProfileUI()
	{
		// DESC: 파벤트 타입 설정(Constructor)
	}

	/// <summary>
	/// If the icon picker is open, Escape closes only that picker and returns true so the caller
	/// treats the key as handled. In every other case it returns false.
	/// </summary>
	public override bool Escape()
	{
		if (m_CUI.GetUI("profile_icons(Clone)"))
		{
			m_CUI.RemovePopupUI("profile_icons(Clone)");
			return true;
		}

		return false;
	}

	void OnDestroy()
	{
		// DESC: 파괴 매서드
	}

	void Awake()
	{
		// DESC: 생성 초기화
	}


	private CVisualControl pVisualControl;
	private CUserControl pUserControl;
	private CDataControl pDataControl;

	void Start()
	{
		// These controls are cached once here, and the event handlers below rely on them being
		// set.
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
		// DESC: 시작시 실행 매서드
		if (m_CUI.GetUI("child_profile(Clone)") == null)
		{
			// The prefab is added only when no instance exists. An existing popup gets the profile
			// child id instead of a second copy.
			pVisualControl.AddPopupUI("prefabs/ui/", "child_profile", EChildID.profile, "Anchor");
		}
		else
		{
			m_CUI.SetPopupChildID("child_profile(Clone)", EChildID.profile);
		}

		// The back, close and cancel buttons all call fn_popup_close, which removes the whole
		// profile popup.
		m_CUI.EditButtonTrigger("profile_back", this, "fn_popup_close");
		m_CUI.EditButtonTrigger("btn_profile_close", this, "fn_popup_close");
		m_CUI.EditButtonTrigger("btn_profile_icon", this, "fn_popup_icons");

		m_CUI.EditButtonTrigger("btn_profile_color", this, "fn_popup_color");
		m_CUI.EditButtonTrigger("btn_profile_cancel", this, "fn_popup_close");
		m_CUI.EditButtonTrigger("btn_profile_confirm", this, "fn_edit_confirm");

		CUserInfo user = pUserControl.GetUserInfo();
		// Without user info the buttons stay wired, but the fields keep the prefab contents and
		// editing is never enabled.
		if (user == null)
		{
			return;
		}

		mode_edit = false;

		select_color = user.RoundColor;
		select_icon = user.IconIndex;

		// DESC: 정보 설정
		m_CUI.EditUILabelText("profile_name_txt", user.Nick);
		m_CUI.EditUILabelText("profile_rank_txt", user.GetRank());
		m_CUI.EditUILabelText("profile_gender_txt", user.Gender);
		m_CUI.EditUILabelText("profile_about_txt", user.About);

		Color bg_col = Color.white;
		// The index is guarded against the color list. For example, with 5 colors and RoundColor 7
		// the swatch stays white.
		if (pDataControl.listColorSet.Count > user.RoundColor)
		{
			bg_col = pDataControl.listColorSet[user.RoundColor];
		}

		m_CUI.SetColor("profile_color_img", bg_col);

		// An age of 0 is shown as an empty label. On save, TryParse fails on the empty text and
		// stores 0 again, so the value round-trips.
		if (user.Age > 0)
		{
			m_CUI.EditUILabelText("profile_age_txt", user.Age.ToString());
		}
		else
		{
			m_CUI.EditUILabelText("profile_age_txt", string.Empty);
		}

		// Interest keys 1..6 match the label names; a missing key clears its label.
		for (byte i = 1; i < 7; i++)
		{
			if (!user.Insterests.ContainsKey(i))
			{
				m_CUI.EditUILabelText("profile_insterest" + i + "_txt", string.Empty);
			}
			else
			{
				m_CUI.EditUILabelText("profile_insterest" + i + "_txt", user.Insterests[i]);
			}
		}

		SwapProfileIcon();

		// The profile opens with its fields already editable.
		EditProfile(true);
	}

	void Update()
	{
		// DESC: 동작 프레임
	}

	/*---------커스텀 매서드-------------*/

	private void SettingInput(string ui, string action, UIInput input)
	{
		// Looks up the named UI and replaces the input argument with its UIInput component. It
		// clears onSubmit and adds a delegate to onChange that calls action with that UIInput as
		// its first parameter. If the UI is missing, nothing happens.
		Component old = m_CUI.GetUI(ui);
		if (old == null)
		{
			return;
		}

		input = old.GetComponent<UIInput>();

		input.onSubmit.Clear();

		EventDelegate submit_cell = new EventDelegate(this, action);
		submit_cell.parameters[0].value = input;

		input.onChange.Add(submit_cell);
	}

	private void SwapProfileIcon()
	{
		// An icon key missing from Table.Icon leaves the current sprite unchanged.
		if (Table.Icon.ContainsKey(select_icon) == false)
		{
			return;
		}

		// 아이콘 스프라이트 교체
		m_CUI.EditUISprite("profile_icon_img", Table.Icon[select_icon].sprite);
	}

	/// <summary>
	/// Turns the editable groups on or off by switching their colliders. Enabled fields get the
	/// white background with black text; disabled fields get the blue background with white text.
	/// The confirm button's collider follows the same flag.
	/// </summary>
	private void EditProfile(bool enable)
	{

		EnableCollider("btn_profile_color", enable);
		EnableCollider("btn_profile_icon", enable);

		Color col = enable ? Color.black : Color.white;
		string bg = enable ? "field_white_r15" : "field_blue_r10";

		EnableCollider("group_age", enable);
		m_CUI.EditUISprite("bg_profile_age", bg);
		m_CUI.SetColor("profile_age_txt", col);

		EnableCollider("group_gender", enable);
		m_CUI.EditUISprite("bg_profile_gender", bg);
		m_CUI.SetColor("profile_gender_txt", col);

		EnableCollider("about", enable);
		m_CUI.EditUISprite("bg_profile_about", bg);
		m_CUI.SetColor("profile_about_txt", col);

		for (byte i = 1; i < 7; i++)
		{
			EnableCollider("insterest" + i, enable);
			m_CUI.EditUISprite("bg_profile_insterest" + i, bg);
			m_CUI.SetColor("profile_insterest" + i + "_txt", col);
		}

		EnableCollider("btn_profile_confirm", enable);
	}

	private void EnableCollider(string name, bool enable)
	{
		Component obj = m_CUI.GetUI(name);
		if (obj == null) return;

		// Passing true includes inactive children, and the search also matches a BoxCollider on
		// the object itself. Objects without a collider are skipped silently.
		var child = obj.GetComponentInChildren<BoxCollider>(true);
		if (child == null) return;

		child.enabled = enable;
	}

	/*---------이벤트 매서드-------------*/
	void fn_popup_close()
	{
		m_CUI.RemovePopupUI("child_profile(Clone)");
	}

	void fn_popup_icons()
	{
		// The icon popup's grid is reset, given one data item per entry of listIcon, and then
		// refreshed.
		pVisualControl.AddPopupUI("prefabs/ui/", "profile_icons", EChildID.none, "Anchor");

		m_CUI.EditButtonTrigger("btn_exit_profileicon", this, "fn_close_icons");
		m_CUI.EditButtonTrigger("user_info_back", this, "fn_close_icons");

		m_CUI.UIReuseGridInitData("profile_icons_grid");
		m_CUI.UIReuseGridClearItem("profile_icons_grid");

		const string grid_name = "_elm";

		int item_count = pDataControl.listIcon.Count;
		// 숨겨진 객체 수 얻기
		int cell_count = m_CUI.UIReuseCountCell("profile_icons_grid");
		// 객체 데이터 추가
		for (int i = 0; i < item_count; i++)
		{
			m_CUI.UIReuseGridAddItem("profile_icons_grid", new CReuseCellData(i, pDataControl.listIcon[i]));
			// 숨겨진 객체가 없음면 강제로 추가
			if (i < cell_count && m_CUI.GetUI("element_profileicon(Clone)" + i + grid_name) == null)
			{
				var tscroll = m_CUI.UIReuseGridGetScrollViewCell("profile_icons_grid", i);
				m_CUI.AddDynamicUI(tscroll, "profile_icons_grid", i + grid_name);
				tscroll.SetIndex(i.ToString());
			}
		}

		m_CUI.UIReuseGridUpdateAllCellData("profile_icons_grid");
	}

	void fn_select_icon(Icon icon)
	{
		// Only the pending choice and the preview change here; the user info keeps its icon until
		// save.
		select_icon = icon.Num;
		SwapProfileIcon();
	}


	void fn_close_icons()
	{
		m_CUI.RemovePopupUI("profile_icons(Clone)");
	}


	void fn_popup_color()
	{
		pVisualControl.AddPopupUI("prefabs/ui/", "profile_color", EChildID.none, "Anchor");

		m_CUI.EditButtonTrigger("profile_color_back", this, "fn_close_color");

		// There are nine fixed buttons, btn_color1 to btn_color9, and button n uses color index
		// n-1. For example, with 4 colors, buttons 1 to 4 are shown and wired, and buttons 5 to 9
		// are hidden.
		for (byte i = 0; i < 9; i++)
		{
			if (pDataControl.listColorSet.Count > i)
			{
				m_CUI.ActiveUI("btn_color" + (i + 1), true);
				m_CUI.SetColor("img_color" + (i + 1), pDataControl.listColorSet[i]);
				m_CUI.EditButtonTrigger("btn_color" + (i + 1), this, "fn_select_color", i);
			}
			else
			{
				m_CUI.ActiveUI("btn_color" + (i + 1), false);
			}
		}
	}

	// 컬러 선택
	void fn_select_color(byte bt)
	{
		// Rejects an index beyond the color list, so a bad index leaves both the selection and the
		// popup unchanged.
		if (pDataControl.listColorSet.Count <= bt)
		{
			return;
		}

		select_color = bt;
		m_CUI.SetColor("profile_color_img", pDataControl.listColorSet[bt]);

		m_CUI.RemovePopupUI("profile_color(Clone)");
	}


	// 편집 모드
	void fn_mode_edit()
	{
		if (mode_edit)
		{
			return;
		}

		mode_edit = true;

		EditProfile(true);
	}


	void fn_edit_confirm()
	{
		pVisualControl.AddPopupUI("global_prefabs/", "p_no_base", EChildID.none, "Anchor");

		// Opens a yes/no popup. Yes calls fn_save_profile; no and the background close the popup.
		m_CUI.EditUILabelText("txt_no_base", 10138);
		m_CUI.EditButtonTrigger("btn_no_base_ok", this, "fn_save_profile");
		m_CUI.EditButtonTrigger("btn_no_base_no", this, "fn_close_confirm");
		m_CUI.EditButtonTrigger("no_base_bg", this, "fn_close_confirm");
	}

	void fn_save_profile()
	{
		m_CUI.RemovePopupUI("p_no_base(Clone)");
		// A loading popup is shown before the work, and editing is turned off.
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);

		mode_edit = false;

		EditProfile(false);

		CUserInfo user = pUserControl.GetUserInfo();
		if (user == null)
		{
			return;
		}

		string age = m_CUI.GetUILabelText("profile_age_txt");
		byte ageuser = 0;
		// If TryParse fails it leaves 0, so empty text, "abc" or "300" (beyond the byte range 0 to
		// 255) all store age 0.
		byte.TryParse(age, out ageuser);

		user.Age = ageuser;

		for (byte i = 1; i < 7; i++)
		{
			// The age variable is reused to carry each text field in turn: interests 1 to 6, then
			// about, then gender.
			age = m_CUI.GetUILabelText("profile_insterest" + i + "_txt");
			user.SetInsterest(i, age);
		}

		age = m_CUI.GetUILabelText("profile_about_txt");
		user.About = age;

		age = m_CUI.GetUILabelText("profile_gender_txt");
		user.Gender = age;

		user.RoundColor = select_color;
		user.IconIndex = select_icon;

		// 프로필 아이콘 변경
		if (Table.Icon.ContainsKey(select_icon))
		{
			m_CUI.EditUISprite("profile_icon_main", Table.Icon[select_icon].sprite);
		}

		bool cango = CSingletonMono<CNetwork>.Instance.RequestUserUpdate();
		// If the request cannot start, the loading popup is closed and a message popup is shown.
		// The user info has already been changed in memory at this point.
		if (cango == false)
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(m_CUI);
			pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", EChildID.none, "Anchor");

			m_CUI.EditUILabelText("txt_ok_base", 10153);
			m_CUI.EditButtonTrigger("btn_ok_base_ok", this, "fn_close_save");
			m_CUI.EditButtonTrigger("ok_base_bg", this, "fn_close_save");
		}
		else
		{
			CSingleton<CFileControl>.Instance.SaveAccount();

			// The main UI is refreshed only when its instance exists.
			if (CSingletonMono<CMainUI>.Instance != null)
			{
				CSingletonMono<CMainUI>.Instance.ProfileUpdate();
			}
		}
	}

	void fn_close_color()
	{
		m_CUI.RemovePopupUI("profile_color(Clone)");
	}

	void fn_close_confirm()
	{
		m_CUI.RemovePopupUI("p_no_base(Clone)");
	}

	void fn_close_save()
	{
		m_CUI.RemovePopupUI("p_ok_base(Clone)");
	}
}
