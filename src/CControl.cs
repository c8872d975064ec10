/// <summary>
/// Abstract base for controls, each tagged with an EControlID and updated at the period passed to
/// CPeriodUpdate. Subclasses implement Init, OnLoadControl, Update and OnDestroy. A dictionary
/// assigned from outside through dicControl lets one control find another by ID. CI_USER_CONTROL
/// equals CI_START_INIT (0), and CI_MAX is 11.
/// </summary>
public abstract class CControl : CPeriodUpdate
{
	public enum EControlID
	{
		CI_START_INIT = 0,
		CI_USER_CONTROL = CI_START_INIT,

		CI_DATA_CONTROL,

		CI_LANG_CONTROL,

		CI_OPTION_CONTROL,

		CI_SOUND_CONTROL,

		CI_VISUAL_CONTROL,

		CI_GAME_CONTROL,

		CI_TWEEN_CONTROL,

        CI_QUEST_CONTROL,

        CI_TUTORIAL_CONTROL,

        CI_TRACK_CONTROL,

        CI_MAX
	}

	private CUI		m_pUI;
	private EControlID	m_eControlID;

	private System.Collections.Generic.Dictionary<EControlID, CControl> m_dicControl;

	public CUI pUI
	{
		set { m_pUI = value; }
		get { return m_pUI; }
	}

	public System.Collections.Generic.Dictionary<EControlID, CControl> dicControl
	{
		set { m_dicControl = value; }
		get { return m_dicControl; }
	}

	public EControlID ControlID
	{
		set { m_eControlID = value; }
		get { return m_eControlID; }
	}

	public CControl(EControlID eControlID, float fUpdatePeriod) : base(fUpdatePeriod)
	{
		m_eControlID = eControlID;
	}	

	abstract public void OnDestroy();
	abstract public void Init();
	abstract public void OnLoadControl();
	abstract public void Update();

	public CControl Control(EControlID eControlID)
	{
		// Throws if dicControl was never assigned; it returns null when the ID is simply not
		// registered.
		if (m_dicControl.ContainsKey(eControlID))
		{
			return m_dicControl[eControlID];
		}
		return null;
	}

	public bool CheckControl(EControlID eControlID)
	{
		CControl Control = this.Control(eControlID);
		if (Control != null)
		{
			return true;
		}
		return false;
	}
};
