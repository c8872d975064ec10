using System.Collections.Generic;

/// <summary>
/// Base of the in-game managers (CTriggerManager), updated on their period like CControl. A
/// trigger reaches the other managers through lstManager, indexed by EManagerID.
/// </summary>
public abstract class CManager : CPeriodUpdate
{
	public enum EManagerID
	{
		MI_TRIGGER_MANAGER = 0,
	}

	private EManagerID m_eManagerID;
	private List<CManager> m_lstManager;

	public List<CManager> lstManager
	{
		set { m_lstManager = value; }
		get { return m_lstManager; }
	}

	public CManager(EManagerID eManagerID, float fUpdatePeriod) : base(fUpdatePeriod)
	{
		m_eManagerID = eManagerID;
	}

	abstract public void OnDestroy();
	abstract public void Init();
	abstract public void Update();
}
