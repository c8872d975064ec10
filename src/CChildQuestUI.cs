/*
 * Shows up to three quest slots built from the user's quest list and the quest data table. A
 * slot's look, star tier, remove button and reward button all come from the quest's group, reward
 * and progress. Claiming a reward grants powder or tickets and then removes the quest. Removing a
 * quest swaps in a random non-special quest the user does not have. Both paths redraw the slots
 * and save the account.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 퀘스트 툴립 메인
/// </summary>
public class CChildQuestUI : CChildUI
{
	private CVisualControl pVisualControl;
	private CUserControl pUserControl;
	private CDataControl pDataControl;
	private CLanguageControl pLangControl;

	/// <summary>
	/// Tint colors for normal quests, indexed by slot position 0 to 2.
	/// </summary>
	private List<Color32> listColor = new List<Color32>();
	/// <summary>
	/// The user's quest list, fetched again on each SettingQuestList. Slot n shows element n-1.
	/// </summary>
	private List<CQuest> listQuest = new List<CQuest>();
	/*---------시작 매서드-------------*/
	public CChildQuestUI()
	{
		// DESC: 파벤트 타입 설정(Constructor)
	}

	public override bool Escape()
	{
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

	void Start()
	{
		// DESC: 시작시 실행 매서드
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
		pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);

		if (m_CUI.GetUI("child_quest(Clone)") == null)
		{
			pVisualControl.AddPopupUI("prefabs/main/", "child_quest", EChildID.quest, "Anchor");
		}
		else
		{
			m_CUI.SetPopupChildID("child_quest(Clone)", EChildID.quest);
		}

		listColor.Clear();
		listColor.Add(new Color32(0xff, 0xec, 0x58, 0xff));
		listColor.Add(new Color32(0x58, 0x79, 0xff, 0xff));
		listColor.Add(new Color32(0xff, 0x75, 0x58, 0xff));

		// Both close buttons call fn_ui_close on m_CUI with the popup name as the argument.
		m_CUI.EditButtonTrigger("quest_back", m_CUI, "fn_ui_close", "child_quest(Clone)");
		m_CUI.EditButtonTrigger("btn_quest_close", m_CUI, "fn_ui_close", "child_quest(Clone)");

		SettingQuestList();
	}

	void SettingQuestList()
	{
		listQuest = pUserControl.GetQuestList();
		// If the list is null, the slots keep their previous state.
		if (listQuest == null)
		{
			return;
		}

		for (int i = 1; i <= 3; i++)
		{
			DisplayQuest(i);
		}
	}

	void DisplayQuest(int index)
	{
		// Slots past the end of the list show the empty group. For example, with 2 quests, slot 3
		// is empty.
		if (listQuest.Count < index)
		{
			m_CUI.ActiveUI("group_quest_item" + index, false);
			m_CUI.ActiveUI("group_quest_empty" + index, true);
		}
		else
		{
			// The current date as one integer made of two-digit year, month and day digits, passed
			// to CheckRemoveQuest.
			int date = int.Parse(DateTime.Now.ToString("yyMMdd"));

			int i = index - 1;
			if (listQuest.Count <= i)
			{
				return;
			}

			Quest quest = pDataControl.GetQuest(listQuest[i].m_iQuestIndex);
			if (quest == null)
			{
				return;
			}

			e_questgroup group = (e_questgroup)quest.questgroup;

			m_CUI.ActiveUI("group_quest_empty" + index, false);
			m_CUI.ActiveUI("group_quest_item" + index, true);
			m_CUI.EditUILabelText("txt_quest_item_title" + index, quest.code_name);
			m_CUI.EditUILabelText("txt_quest_item_content" + index, quest.code_content);
			m_CUI.EditUILabelText("txt_quest_item_process" + index, m_CUI.SbString(listQuest[i].m_iCount, "/", quest.clearcount));

			m_CUI.EditUILabelText("txt_quest_item_reward" + index, quest.reward.ToString());

			// Star tiers by reward: 500 gives 5 stars, 200 gives 3, and 100 or less gives 2.
			if (quest.reward > 300)
			{
				m_CUI.EditUISprite("img_quest_item_reward" + index, "quest_stars_" + 5);
				m_CUI.EditUISprite("img_quest_item_shadow" + index, "quest_stars_" + 5 + "_shadow");
			}
			else if (quest.reward > 100 && quest.reward <= 300)
			{
				m_CUI.EditUISprite("img_quest_item_reward" + index, "quest_stars_" + 3);
				m_CUI.EditUISprite("img_quest_item_shadow" + index, "quest_stars_" + 3 + "_shadow");
			}
			else
			{
				m_CUI.EditUISprite("img_quest_item_reward" + index, "quest_stars_" + 2);
				m_CUI.EditUISprite("img_quest_item_shadow" + index, "quest_stars_" + 2 + "_shadow");
			}

			// Special quests never get a remove button and use a white back instead of the slot
			// tint.
			if (group == e_questgroup.special)
			{
				m_CUI.ActiveUI("bg_quest_item" + index + "_normal", false);
				m_CUI.ActiveUI("bg_quest_item" + index + "_special", true);
				m_CUI.EditUISprite("img_quest_item_back" + index, "quest_stars_e_box");
				m_CUI.SetColor("img_quest_item_back" + index, Color.white);
				m_CUI.SetColor("txt_quest_item_title" + index, Color.black);
				m_CUI.ActiveUI("btn_quest_remove" + index, false);
			}
			else
			{
				m_CUI.ActiveUI("bg_quest_item" + index + "_normal", true);
				m_CUI.ActiveUI("bg_quest_item" + index + "_special", false);
				m_CUI.EditUISprite("img_quest_item_back" + index, "quest_stars_box");
				m_CUI.SetColor("img_quest_item_back" + index, listColor[i]);
				m_CUI.SetColor("txt_quest_item_title" + index, Color.white);
				// The remove button appears only when all three slots are filled and
				// CheckRemoveQuest accepts today's date.
				if (listQuest.Count == 3 && pUserControl.CheckRemoveQuest(date))
				{
					m_CUI.ActiveUI("btn_quest_remove" + index, true);
					m_CUI.EditButtonTrigger("btn_quest_remove" + index, this, "fn_remove_quest", listQuest[i].m_iQuestIndex);
				}
				else
				{
					m_CUI.ActiveUI("btn_quest_remove" + index, false);
				}
			}

			// The reward button is enabled once progress reaches clearcount. Its handler receives
			// the quest's table number, not the slot index.
			if (listQuest[i].m_iCount >= quest.clearcount)
			{
				m_CUI.SetUIButtonEnabled("btn_quest_reward" + index, true);
				m_CUI.EditButtonTrigger("btn_quest_reward" + index, this, "fn_reward_quest", listQuest[i].m_iQuestIndex);
			}
			else
			{
				m_CUI.SetUIButtonEnabled("btn_quest_reward" + index, false);
			}
		}
	}

	void PopupMessage(string message)
	{
		pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", EChildID.none, "Anchor");

		m_CUI.EditUILabelText("txt_ok_base", message);
		m_CUI.EditButtonTrigger("btn_ok_base_ok", m_CUI, "fn_ui_close", "p_ok_base(Clone)");
		m_CUI.EditButtonTrigger("ok_base_bg", m_CUI, "fn_ui_close", "p_ok_base(Clone)");
	}


	/// <summary>
	/// Looks up the quest by its table number, finds its position in the list, and checks again
	/// that it is complete and sits in one of the three slots before granting the reward.
	/// </summary>
	void fn_reward_quest(int index)
	{
		Quest quest = pDataControl.GetQuest(index);
		if(quest == null)
		{
			return;
		}

		int i = -1;
		for (int j = 0; j < listQuest.Count; j++)
		{
			if (listQuest[j].m_iQuestIndex == index)
			{
				i = j;
				break;
			}
		}

		if(i < 0)
		{
			return;
		}

		if (listQuest[i].m_iCount < quest.clearcount)
		{
			return;
		}

		if (i + 1 > 3)
		{
			return;
		}

		m_CUI.SetUIButtonEnabled("btn_quest_remove" + (i + 1), false);

		string strToast = string.Empty;
		// For any other reward type, nothing is granted and the toast text is empty, but the quest
		// is still removed.
		switch (quest.rewardtype)
		{
			case (byte)e_rewardtype.powder:
				strToast = m_CUI.SbString(pLangControl.GetText(10154), " x ", quest.reward);
				pUserControl.AddPowder(quest.reward);
				break;
			case (byte)e_rewardtype.ticket:
				strToast = m_CUI.SbString(pLangControl.GetText(10155), " x ", quest.reward);
				// The cast keeps only the low 8 bits, so a reward of 300 adds 44 tickets.
				pUserControl.AddTicket((byte)quest.reward);
				break;
		}

		pUserControl.RemoveQuest(index);
		SettingQuestList();

		// The reward popup is shown after the list is redrawn, and then the account is saved.
		PopupMessage(m_CUI.SbString(strToast, pLangControl.GetText(10156)));

		CSingleton<CFileControl>.Instance.SaveAccount();
	}

	void fn_remove_quest(int index)
	{
		// Candidates are table quests that are not special and are not in the user's list. The
		// list is checked before the removal, so the quest being removed is never picked again.
		List<int> ltemp = new List<int>();

		for (int i = 0; i < pDataControl.listQuest.Count; i++)
		{
			bool check = false;

			for (int j = 0; j < listQuest.Count; j++)
			{
				if (pDataControl.listQuest[i].Num == listQuest[j].m_iQuestIndex)
				{
					check = true;
					break;
				}
			}

			e_questgroup group = (e_questgroup)pDataControl.listQuest[i].questgroup;
			if (check == false && group != e_questgroup.special)
			{
				ltemp.Add(pDataControl.listQuest[i].Num);
			}
		}

		pUserControl.RemoveQuest(index);

		if (ltemp.Count > 0)
		{
			// Random.Range with int arguments excludes the upper bound, so every candidate can be
			// chosen. If there are no candidates, the list simply shrinks.
			int la = ltemp[UnityEngine.Random.Range(0, ltemp.Count)];
			pUserControl.AddQuest(la);
		}

		SettingQuestList();

		CSingleton<CFileControl>.Instance.SaveAccount();
		CSingletonMono<CMainUI>.Instance.ProfileUpdate();
	}

	void fn_test_quest(int index)
	{
		// index is a 1-based slot number. Progress rises by one, never past clearcount, and only
		// that slot is redrawn. Nothing is saved.
		int i = index - 1;
		if (listQuest.Count <= i)
		{
			return;
		}

		Quest quest = pDataControl.GetQuest(listQuest[i].m_iQuestIndex);
		if (quest == null)
		{
			return;
		}

		if (listQuest[i].m_iCount >= quest.clearcount)
		{
			return;
		}

		listQuest[i].m_iCount++;

		DisplayQuest(index);
	}


	/// <summary>
	/// Builds a text as the label, " : ", the reward name, " x " and the count. An unknown type
	/// leaves the reward name empty.
	/// </summary>
	string GetQuestReward(byte type, int count)
	{
		string reward = string.Empty;

		switch (type)
		{
			case (byte)e_rewardtype.powder:
				reward = pLangControl.GetText(10154);
				break;
			case (byte)e_rewardtype.ticket:
				reward = pLangControl.GetText(10155);
				break;
			case (byte)e_rewardtype.item:
				reward = pLangControl.GetText(10200);
				break;
		}

		return m_CUI.SbString(pLangControl.GetText(10201), " : ", reward, " x ", count);
	}
}
