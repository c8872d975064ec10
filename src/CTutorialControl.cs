/*
 * Runs table-driven tutorials. At load it turns the Table.Tutorial rows into per-scene lists of
 * groups and the first step index of each group, all kept in static fields shared by every
 * instance. ActiveTutorial picks the first group in a scene that the user has not cleared and
 * whose prerequisite is cleared, builds the tutorial panels and starts that group's first step.
 * ProcessTutorial shows each step's prefab, comment and event, while Update types the comment out
 * one step at a time. NextTutorial either finishes the typing or follows the step's Index to the
 * next step; an Index of 0 ends the group, marks it cleared and saves the account.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CTutorialControl : CControl
{
	//튜토리얼
	private static byte m_process_group = 0;
	/// <summary>
	/// The group and step currently running; both are static, so every instance sees the same
	/// progress.
	/// </summary>
	public byte process_group { get { return m_process_group; } }
	private static int m_process_index = 0;
	public int process_index { get { return m_process_index; } }

	private static	Dictionary<string, List<byte>>	m_dicSection	= new Dictionary<string , List<byte>>();	//씬네임과 튜토리얼섹션값 저장[아직 활성화 되지않은 튜토리얼]
	/// <summary>
	/// Each value is the lowest Num seen for the group, used as its starting step index.
	/// </summary>
	private static	Dictionary<byte, int>					m_dicTutorial	= new Dictionary<byte, int>();						//그룹별 튜토리얼 인덱스 저장
	/// <summary>
	/// Replaced on each ActiveTutorial; until then play_fx_oneshot finds nothing and stays silent.
	/// </summary>
	private static  Dictionary<string, AudioSource> m_dicFx = new Dictionary<string, AudioSource>();  //튜토리얼 효과음 저장

	//튜토리얼 텍스트 타이핑
	private bool talk_process = false;
	/// <summary>
	/// temp_text holds the full comment being typed and clip_text the part shown so far;
	/// talk_chr_count is the next index of temp_text to show.
	/// </summary>
	private string temp_text = string.Empty;
	private string clip_text = string.Empty;
	private int talk_chr_count = 0;
	/// <summary>
	/// Accumulates frame time; once it rises above character_delay (0.02 seconds), one step of
	/// typing happens.
	/// </summary>
	private float talk_update_time = 0.0f;
	private static readonly float character_delay = 0.02f;

	#region CControl 멤버
	public CTutorialControl(EControlID eControlID, float fUpdateTime) : base(eControlID, fUpdateTime)
	{}

	public override void OnDestroy()
	{
	}

	public override void Init()
	{
		// Init does no other setup, so the control reports itself loaded to the client at once.
		CSingleton<CClient>.Instance.AddControlLoadComplete();
	}

	public override void Update()
	{
		if (!talk_process)
			return;
		else
		{
			// Frame time is added and the timer reset to 0 after each step, so at most one typing
			// step runs per frame.
			talk_update_time += Time.deltaTime;
			if(talk_update_time > character_delay)
			{
				talk_update_time = 0.0f;
				// Once all characters are shown, typing stops, the next button appears and, if the
				// current step exists, its icon is placed after the last line.
				if (temp_text.Length <= talk_chr_count)
				{
					talk_process = false;
					pUI.ActiveUI("t_next", true, true);
					if (Table.Tutorial.ContainsKey(m_process_index))
						SetCommentIcon(Table.Tutorial[m_process_index].icon_comment);
					return;
				}

				bool isCheck = false;
				// A '[' whose ']' sits 2 or 7 characters later is shown in one step, so the
				// bracketed run never appears half-typed; for example, at index 4 with ']' at
				// index 11, characters 4 to 11 are appended together and typing resumes at 12.
				if (temp_text[talk_chr_count] == '[')				//블러 체크
				{
					if (temp_text.Length > talk_chr_count + 2)
					{
						isCheck = (temp_text[talk_chr_count + 2] == ']');
						if (isCheck)
						{
							clip_text += temp_text.Substring(talk_chr_count, 3);
							pUI.EditUILabelText("t_txt_comment", clip_text);
							talk_chr_count = talk_chr_count + 3;
							// Setting the timer to 1.0 makes the next frame's check pass at once,
							// so no typing pause is spent on the bracketed run.
							talk_update_time = 1.0f;
							return;
						}
					}
					if (temp_text.Length > talk_chr_count + 7)
					{
						isCheck = (temp_text[talk_chr_count + 7] == ']');
						if (isCheck)
						{
							clip_text += temp_text.Substring(talk_chr_count, 8);
							pUI.EditUILabelText("t_txt_comment", clip_text);
							talk_chr_count = talk_chr_count +8;
							talk_update_time = 1.0f;
							return;
						}
					}
				}
				//이스케이프 체크
				if (temp_text[talk_chr_count] == '\\')
				{
					// A backslash and the character after it are appended together, but only when
					// at least one more character follows them; a backslash among the last two
					// characters is typed as ordinary text.
					if (temp_text.Length > talk_chr_count + 2)
					{
						clip_text += temp_text.Substring(talk_chr_count, 2);
						pUI.EditUILabelText("t_txt_comment", clip_text);
						talk_chr_count = talk_chr_count + 2;
						talk_update_time = 1.0f;
						return;
					}
				}

				//타이핑 효과
				if (talk_chr_count % 2 == 0)
					play_fx_oneshot("sfx_tutorial_chat");

				// One ordinary character is appended per step; the sound just before plays only
				// when the index is even, so about every second character clicks.
				clip_text += temp_text[talk_chr_count];
				pUI.EditUILabelText("t_txt_comment", clip_text);
				// A space pushes the timer past the delay, so the character after it shows on the
				// next frame without waiting.
				if (temp_text[talk_chr_count] == ' ')
					talk_update_time = 1.0f;
				talk_chr_count++;
			}
		}
	}


	public override void OnLoadControl()
	{
		// Table.Tutorial is indexed into the static lookups when this control loads, which
		// CheckTutorial and ActiveTutorial depend on.
		SettingTutorial();
	}
	#endregion

	#region 게임플레이 튜토리얼

	/// <summary>
	/// 씬 이름을 받아와 해당 씬에 활성화해야할 튜토리얼 있는지 체크
	/// </summary>
	public bool CheckTutorial(string scene_name)
	{
		//씬에 포함되어있는 튜토리얼 그룹중 활성화 되지않은 그룹이 있는지 체크
		if (!m_dicSection.ContainsKey(scene_name))
			return false;

		// Groups are tried in the order SettingTutorial added them for this scene; the first
		// uncleared group whose prerequisite is met makes the result true.
		var user = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);
		var group = m_dicSection[scene_name];
		bool check = false;

		//씬에 포함되어있는 튜토리얼 그룹을 순서대로 체크
		for (int i = 0; i < group.Count; i++)
		{
			if (user.CheckClearTutorial(group[i]))	//이미 클리어한 튜토리얼
				continue;
			if (CheckCondition(group[i]))					//선행조건 체크
			{
				check = true;
				break;
			}
		}

		return check;
	}

	/// <summary>
	/// 튜토리얼 그룹의 선행조건을 체크(선행조건의 필수조건수)
	/// </summary>
	public bool CheckCondition(byte group)
	{
		// Condition names a prerequisite group, and 0 means none; otherwise the user must have
		// cleared that group. Only the Condition of the group's starting row counts, and an
		// unknown group or a missing start row gives false.
		bool need = true;
		if (!m_dicTutorial.ContainsKey(group))
			return false;
		var index = m_dicTutorial[group];
		if (!Table.Tutorial	.ContainsKey(index))
			return false;

		var tuto = Table.Tutorial[index];
		var user = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);

		return tuto.Condition == 0 ? true : user.CheckClearTutorial(tuto.Condition) == need;
	}

	/// <summary>
	/// 씬 이름을 받아와 해당 씬에 활성화되어야할 튜토리얼 활성화
	/// </summary>
	public void ActiveTutorial(string scene_name)
	{
		//튜토리얼이 있는 씬이 아니면 return
		if (!CheckTutorial(scene_name))
			return;

		//씬에 포함되어있는 튜토리얼 그룹중 활성화 되지않은 그룹이 있는지 체크
		byte next_group = GetNextGroup(scene_name);
		// 0 is the no-group result of GetNextGroup, so a group numbered 0 can never be started
		// from here.
		if (next_group == 0)
			return;

		var visual = (CVisualControl)CSingleton<CClient>.Instance.Control(EControlID.CI_VISUAL_CONTROL);
		// Three panel clones are added under the top, centre and bottom anchors with the suffixes
		// _t, _c and _b. The comment box goes under the centre clone, so the panels must come
		// first; GetParentNode and EndTutorial use the same names.
		visual.AddDynamicUI("prefabs/tutorial/", "tutorial_panel", "_t", "Anchor_Top");
		visual.AddDynamicUI("prefabs/tutorial/", "tutorial_panel", "_c", "Anchor");
		visual.AddDynamicUI("prefabs/tutorial/", "tutorial_panel", "_b", "Anchor_Bottom");
		visual.AddDynamicUI("prefabs/tutorial/", "tutorial_comment", string.Empty, "tutorial_panel(Clone)_c");

		// The comment group's button is wired to fn_process_tutorial, and the group stays hidden
		// until a step has a comment.
		pUI.EditButtonTrigger("t_group_comment", pUI, "fn_process_tutorial");
		pUI.ActiveUI("t_group_comment", false, true);

		// The effect sounds are reloaded on each activation; play_fx_oneshot reads this
		// dictionary.
		m_dicFx.Clear();
		var sound = (CSoundControl)CSingleton<CClient>.Instance.Control(EControlID.CI_SOUND_CONTROL);
		m_dicFx	= sound.loadAudioSource("tutorial_effect_fx");

		// Starts at the group's lowest Num, as recorded by SettingTutorial.
		ProcessTutorial(next_group, (int)m_dicTutorial[next_group]);
	}

	/// <summary>
	/// 튜토리얼 다음으로 넘어가는 이벤트 체크
	/// </summary>
	public void NextTutorial()
	{
		//존재하지않는 튜토리얼
		if (!Table.Tutorial.ContainsKey(m_process_index))
			return;

		play_fx_oneshot("sfx_sounds_button6");
		
		//대화 중 스킵
		if(talk_process)
		{
			// A tap during typing only completes the text: the full comment is shown, the next
			// button and icon appear, and the step does not advance.
			talk_process = false;
			pUI.ActiveUI("t_next", true, true);
			pUI.EditUILabelText("t_txt_comment", temp_text);
			SetCommentIcon(Table.Tutorial[m_process_index].icon_comment);
			return;
		}

		// Index holds the next step of this group; for example, a step with Index 15 continues at
		// row 15, while Index 0 closes the group.
		var index = Table.Tutorial[m_process_index].Index;
		if (index == 0)
		{
			EndTutorial(m_process_group);										//그룹의 다음값이 0이면 튜토리얼 그룹 종료
			return;
		}
		//다음 튜토리얼 인덱스가 존재하지않음(잘못된참조)
		if (!Table.Tutorial.ContainsKey(index))
			return;

		//UI가 지금 생성된것과 다른 프리팹을 가리키고 있으면
		if (Table.Tutorial[index].Prefab1 != Table.Tutorial[m_process_index].Prefab1)
			pUI.RemoveDynamicUI(pUI.SbString(Table.Tutorial[m_process_index].Prefab1, "(Clone)"), true);

		ProcessTutorial(m_process_group, index);	//그룹의 다음 인덱스 실행
	}

	/// <summary>
	/// 튜토리얼 테이블을 읽어 그룹별 시작 인덱스와 씬별 튜토리얼 그룹 세팅
	/// </summary>
	private void SettingTutorial()
	{
		// Clearing first lets a reload rebuild both lookups from the table. For each group the
		// smallest Num wins, so rows with Num 12 and then 10 leave 10.
		m_dicSection.Clear();
		m_dicTutorial.Clear();

		foreach (Tutorial tuto in Table.Tutorial.Values)
		{
			//우선순위 저장
			if(!m_dicTutorial.ContainsKey(tuto.Group))
				m_dicTutorial.Add(tuto.Group, tuto.Num);
			else if(m_dicTutorial[tuto.Group] > tuto.Num)
				m_dicTutorial[tuto.Group] = tuto.Num;

			//활성화 구간 저장
			if (!m_dicSection.ContainsKey(tuto.Scene))
				m_dicSection.Add(tuto.Scene, new List<byte>());
			// Each group is listed once per scene, in the order its first row for that scene is
			// read; for example, rows for groups 2, 2 and 5 in one scene give [2, 5].
			if (m_dicSection[tuto.Scene].Contains(tuto.Group))
				continue;
			m_dicSection[tuto.Scene].Add(tuto.Group);
		}
	}

	/// <summary>
	/// 튜토리얼 UI생성 / 진행
	/// </summary>
	private void ProcessTutorial(byte group, int index)
	{
		// A step missing from the table, or belonging to another group, is ignored, and the
		// current group and index then stay unchanged.
		if (!Table.Tutorial.ContainsKey(index))
			return;
		if (Table.Tutorial[index].Group != group)
			return;
		var proc = Table.Tutorial[index];

		//만약 코멘트가 있는 튜토리얼이면 활성화
		if (proc.code_comment > 0)
		{
			// A step with a comment resets typing, shows the comment box with the next button and
			// icon hidden, clears the label and hands the text to Update through DisplayComment; a
			// step without a comment hides the box.
			typing_reset();
			pUI.ActiveUI("t_group_comment", true, true);
			pUI.ActiveUI("t_next", false, true);
			pUI.ActiveUI("t_icon_comment", false, true);
			pUI.EditUILabelText("t_txt_comment", string.Empty);
			DisplayComment(proc.code_comment);
		}
		else
			pUI.ActiveUI("t_group_comment", false, true);

		// The current position is recorded before the prefab and event run, so NextTutorial and
		// the typing code read this step.
		m_process_group = group;
		m_process_index = index;

		//UI생성
		if (!string.IsNullOrEmpty(proc.Prefab1)
			&& proc.Prefab1 != "null")
		{
			// A Prefab1 that is empty or the text "null" means the step shows no prefab; otherwise
			// the prefab goes under the panel chosen by ParentNode.
			var visual = (CVisualControl)CSingleton<CClient>.Instance.Control(EControlID.CI_VISUAL_CONTROL);
			string parent = GetParentNode(proc.ParentNode);
			visual.AddDynamicUI("prefabs/tutorial/", proc.Prefab1, string.Empty, parent);
		}

		//튜토리얼 이벤트 실행
		if (proc.process_event != "null")
			pUI.Invoke(proc.process_event, 0f);
	}

	/// <summary>
	/// Walks the groups the same way CheckTutorial does, but returns the group found, or 0 when
	/// none qualifies.
	/// </summary>
	private byte GetNextGroup(string scene_name)
	{
		//씬에 포함되어있는 튜토리얼 그룹중 활성화 되지않은 그룹이 있는지 체크
		if (!m_dicSection.ContainsKey(scene_name))
			return 0;

		var user = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);
		var group = m_dicSection[scene_name];
		byte next = 0;
		//씬에 포함되어있는 튜토리얼 그룹을 순서대로 체크
		for (int i = 0; i < group.Count; i++)
		{
			if (user.CheckClearTutorial(group[i]))	//이미 클리어한 튜토리얼
				continue;
			if (CheckCondition(group[i]))						//선행조건 체크
			{
				next = group[i];
				break;
			}
		}

		return next;
	}

	/// <summary>
	/// 튜토리얼 그룹이 끝난 경우
	/// </summary>
	private void EndTutorial(byte group)
	{
		//튜토리얼 종료
		pUI.RemoveDynamicUI("tutorial_panel(Clone)_t", true);
		pUI.RemoveDynamicUI("tutorial_panel(Clone)_c", true);
		pUI.RemoveDynamicUI("tutorial_panel(Clone)_b", true);
		// After the three panel clones from ActiveTutorial are removed, the group is marked
		// cleared and the account saved, so later scene checks skip it.
		var user = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);
		user.SetClearTutorial(group);
		CSingleton<CFileControl>.Instance.SaveAccount();
	}

	/// <summary>
	/// 튜토리얼 프리팹의 부모 노드 이름
	/// </summary>
	private string GetParentNode(byte node)
	{
		// ParentNode 1 selects the top panel, 2 the bottom panel, and any other value the centre
		// panel.
		string t_str = string.Empty;
		switch (node)
		{
		case 1:
			t_str = "tutorial_panel(Clone)_t";
			break;
		case 2:
			t_str = "tutorial_panel(Clone)_b";
			break;
		default:
			t_str = "tutorial_panel(Clone)_c";
			break;
		}
		return t_str;
	}

	/// <summary>
	/// 멀티라인 대화에서 가려야하는 이미지 위치 setting
	/// </summary>
	private void SetCommentIcon(string icon_image)
	{
		// The text "null" in the table means the step has no icon.
		if (icon_image == "null")
			return;

		pUI.ActiveUI("t_icon_comment", true, true);
		var text = pUI.GetUI("t_txt_comment");
		if (text == null)
			return;
		var calc = pUI.GetUI("t_txt_calc");
		if (calc == null)
			return;

		var label = (UILabel)text;
		var temp_label = (UILabel)calc;
		// The icon follows the last line of the comment, so t_txt_calc is given that line to
		// measure its printed width.
		var str_line = label.text.Split(new string[] { "\n" }, StringSplitOptions.None);
		var count = str_line.Length;
		if (count == 0)
			return;

		pUI.EditUILabelText("t_txt_calc", str_line[count - 1]);
		var vector = new Vector2();
		// x is that width plus 10; y moves down one line height (spacingY + fontSize) for each
		// line after the first, plus 5. For example, 3 lines with fontSize 20 and spacingY 4 give
		// y = -(24*3 - 24) + 5 = -43.
		vector.x = temp_label.printedSize.x + 10;
		vector.y = -((label.spacingY + label.fontSize) * count - (label.spacingY + label.fontSize)) + 5;

		pUI.SetLocalPosition("t_icon_comment", vector, null);
		pUI.EditUISprite("t_icon_comment", icon_image);
	}

	private void typing_character(int index)
	{
		// Appends every character from talk_chr_count through index inclusive, then continues
		// after index; for example, a count of 3 and an index of 5 add characters 3, 4 and 5 and
		// leave the count at 6.
		for (int i = talk_chr_count; i <= index; i++)
			clip_text += temp_text[i];
		pUI.EditUILabelText("t_txt_comment", clip_text);
		talk_chr_count = index + 1;
	}

	private void typing_reset()
	{
		// temp_text is not cleared here; DisplayComment replaces it.
		clip_text = string.Empty;
		talk_chr_count = 0;
	}

	private void DisplayComment(int code_comment)
	{
		var lang = (CLanguageControl)CSingleton<CClient>.Instance.Control(EControlID.CI_LANG_CONTROL);
		// Setting talk_process hands the text to Update, which types it out from index 0.
		temp_text = lang.GetText(code_comment);
		talk_process = true;
	}

	private void play_fx_oneshot(string name)
	{
		// Names not among the sounds loaded by ActiveTutorial are skipped without sound.
		if(!m_dicFx.ContainsKey(name))
			return;
		var sound = (CSoundControl)CSingleton<CClient>.Instance.Control(EControlID.CI_SOUND_CONTROL);
		sound.PlayOneShot(m_dicFx[name]);
	}
	#endregion
}
