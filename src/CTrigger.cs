/*
 * Base class for timed actions held by a trigger manager. Each trigger has an absolute start and
 * end time in Time.time seconds and a started flag. It also carries three identities used for
 * lookups: an index, a visual index and a trigger index. Subclasses implement Start, Update and
 * OnDestroy, and the manager calls them in that order as the time window opens, runs and closes.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CTrigger
{
    private float m_fStartTime;
    private float m_fEndTime;
    private int m_iIndex;
    private short m_sVisualIndex;
    private bool m_bStart;
    private int m_iTriggerIndex;

    /// <summary>
    /// Shared list of managers, indexed by manager ID; the trigger manager assigns it when the
    /// trigger is added.
    /// </summary>
    private List<CManager> m_lstManager;

    public List<CManager> lstManager
    {
        get { return m_lstManager; }
        set { m_lstManager = value; }
    }

    /// <summary>
    /// Casts the ID to a list position and returns null when no list has been assigned or the
    /// position is past the end.
    /// </summary>
    public CManager Manager(CManager.EManagerID eManagerID)
    {
        if (m_lstManager == null)
        {
            return null;
        }

        if ((int)eManagerID < m_lstManager.Count)
        {
            return m_lstManager[(int)eManagerID];
        }
        else
        {
            return null;
        }
    }

    public float fStartTime
    {
        get { return m_fStartTime; }
        set { m_fStartTime = value; }
    }

    public float fEndTime
    {
        get { return m_fEndTime; }
        set { m_fEndTime = value; }
    }

    public int iIndex
    {
        get { return m_iIndex; }
        set { m_iIndex = value; }
    }

    public short sVisualIndex
    {
        get { return m_sVisualIndex; }
        set { m_sVisualIndex = value; }
    }

    public bool bStart
    {
        get { return m_bStart; }
        set { m_bStart = value; }
    }

    public int iTriggerIndex
    {
        get { return m_iTriggerIndex; }
        set { m_iTriggerIndex = value; }
    }

    public abstract void Start();
    public abstract void OnDestroy();
    public abstract void Update();

    /// <summary>
    /// A start time of 0 means start now: with Time.time 10 and duration 2, the start is 10 and the
    /// end is 12. An index of -1 marks a trigger with no index.
    /// </summary>
    public CTrigger(float fStartTime, float fDurationTime)
    {
        m_fStartTime = (fStartTime == 0.0f) ? Time.time : fStartTime;
        m_fEndTime = m_fStartTime + fDurationTime;
        m_iIndex = -1;
    }

    public CTrigger(float fStartTime, float fDurationTime, int iIndex)
    {
        m_fStartTime = (fStartTime == 0.0f) ? Time.time : fStartTime;
        m_fEndTime = m_fStartTime + fDurationTime;
        m_iIndex = iIndex;
    }

    /// <summary>
    /// Sets no iIndex, so it keeps the int default 0 rather than the -1 of the two-argument form;
    /// such triggers are found through their visual index.
    /// </summary>
    public CTrigger(float fStartTime, float fDurationTime, short sVisualIndex)
    {
        m_fStartTime = (fStartTime == 0.0f) ? Time.time : fStartTime;
        m_fEndTime = m_fStartTime + fDurationTime;
        m_sVisualIndex = sVisualIndex;
    }
}
