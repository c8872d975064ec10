/*
 * Owns a list of timed triggers and drives them every frame. Update starts each trigger once
 * Time.time passes its start, updates it on every later frame, and destroys and drops it once its
 * end time has passed. Callers add triggers with CreateTrigger, which gives each one a running
 * trigger index and the shared manager list. Triggers can then be queried, rescheduled or removed
 * by exact runtime type, index, visual index or trigger index, and every removal path calls
 * OnDestroy on each trigger it drops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CTriggerManager : CManager
{
    /// <summary>
    /// Triggers in insertion order; Update and the removal loops walk the list by position.
    /// </summary>
    private List<CTrigger> m_lstTrigger;
    /// <summary>
    /// Last trigger index handed out; it only grows, so indexes are not reused after a removal.
    /// </summary>
    private int m_iTriggerCount;

    public CTriggerManager(EManagerID eManagerID, float fUpdateTime) : base(eManagerID, fUpdateTime)
    {
        m_lstTrigger = new List<CTrigger>();
    }

    /// <summary>
    /// Destroys every remaining trigger and then drops the list, so this must be the last call made
    /// on the manager.
    /// </summary>
    public override void OnDestroy()
    {
        ClearTrigger();
        m_lstTrigger = null;
    }

    public override void Init()
    {
    }

    /// <summary>
    /// Calls OnDestroy on each trigger from front to back before emptying the list.
    /// </summary>
    public void ClearTrigger()
    {
        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            m_lstTrigger[i].OnDestroy();
            m_lstTrigger[i] = null;
        }

        m_lstTrigger.Clear();
    }

    /// <summary>
    /// Uses a while loop because a removal shifts later triggers down; the position only advances
    /// when the current trigger stays.
    /// </summary>
    public override void Update()
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];

            // The comparison is strict, so a trigger created with a start equal to the current
            // Time.time starts on a later frame, once time has moved on.
            if (pTrigger.fStartTime < Time.time)
            {
                // bStart makes Start run once, on the first frame inside the window, before that
                // frame's Update.
                if (!pTrigger.bStart)
                {
                    pTrigger.Start();
                    pTrigger.bStart = true;
                }
                pTrigger.Update();

                // A trigger still gets its Update on the frame its end passes; it is then taken
                // out of the list before its OnDestroy runs.
                if (pTrigger.fEndTime < Time.time)
                {
                    m_lstTrigger.Remove(pTrigger);
                    pTrigger.OnDestroy();
                    pTrigger = null;
                }
                else
                {
                    iTriggerCount++;
                }
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    /// <summary>
    /// Numbering starts at 1 because the counter is raised first. The assigned number can be read
    /// back from iTriggerIndex for use with RemoveTriggerIndex and RemoveTriggerAllNotMe.
    /// </summary>
    public void CreateTrigger(CTrigger pTrigger)
    {
        m_iTriggerCount++;
        pTrigger.lstManager = this.lstManager;
        pTrigger.iTriggerIndex = m_iTriggerCount;
        m_lstTrigger.Add(pTrigger);
    }

    /// <summary>
    /// Matches the exact runtime type only; a subclass of the given type does not count.
    /// </summary>
    public bool IsExistTrigger(Type type)
    {
        bool bExist = false;

        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            if (m_lstTrigger[i].GetType() == type)
            {
                bExist = true;
                break;
            }
        }

        return bExist;
    }

    public bool IsExistTrigger(int iIndex, Type type)
    {
        bool bExist = false;

        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            if (m_lstTrigger[i].GetType() == type && m_lstTrigger[i].iIndex == iIndex)
            {
                bExist = true;
                break;
            }
        }

        return bExist;
    }

    /// <summary>
    /// A short argument selects this overload, while a plain int argument goes to the iIndex
    /// version instead.
    /// </summary>
    public bool IsExistTrigger(short sVisualIndex, Type type)
    {
        bool bExist = false;

        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            if (m_lstTrigger[i].GetType() == type && m_lstTrigger[i].sVisualIndex == sVisualIndex)
            {
                bExist = true;
                break;
            }
        }

        return bExist;
    }

    public int GetTypeCount(Type type)
    {
        int iCnt = 0;

        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            if (m_lstTrigger[i].GetType() == type)
            {
                iCnt++;
            }
        }

        return iCnt;
    }

    /// <summary>
    /// Restarts the first matching trigger from now while keeping its length: start 5 and end 8,
    /// called at time 20, become start 20 and end 23. bStart is left as it is, so a running trigger
    /// does not get Start again.
    /// </summary>
    public void ResetTimeTrigger(int iIndex, Type type)
    {
        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            if (m_lstTrigger[i].GetType() == type && m_lstTrigger[i].iIndex == iIndex)
            {
                float fLapseTime = m_lstTrigger[i].fEndTime - m_lstTrigger[i].fStartTime;
                m_lstTrigger[i].fStartTime = Time.time;
                m_lstTrigger[i].fEndTime = Time.time + fLapseTime;
                break;
            }
        }
    }

    /// <summary>
    /// Removes every trigger of the exact type and calls OnDestroy before taking each one out. The
    /// position does not advance after a removal, because the next trigger moves into it.
    /// </summary>
    public void RemoveTrigger(Type type)
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];
            if (pTrigger.GetType() == type)
            {
                pTrigger.OnDestroy();
                m_lstTrigger.RemoveAt(iTriggerCount);
                pTrigger = null;
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    /// <summary>
    /// Matches on iIndex alone, across all trigger types.
    /// </summary>
    public void RemoveTrigger(int iIndex)
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];
            if (pTrigger.iIndex == iIndex)
            {
                pTrigger.OnDestroy();
                m_lstTrigger.RemoveAt(iTriggerCount);
                pTrigger = null;
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    /// <summary>
    /// Matches on visual index alone, across all types; pass a short, cast if needed, to reach this
    /// overload rather than the iIndex one.
    /// </summary>
    public void RemoveTrigger(short sVisualIndex)
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];
            if (pTrigger.sVisualIndex == sVisualIndex)
            {
                pTrigger.OnDestroy();
                m_lstTrigger.RemoveAt(iTriggerCount);
                pTrigger = null;
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    public void RemoveTrigger(int iIndex, Type type)
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];
            if (pTrigger.GetType() == type && pTrigger.iIndex == iIndex)
            {
                pTrigger.OnDestroy();
                m_lstTrigger.RemoveAt(iTriggerCount);
                pTrigger = null;
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    public void RemoveTrigger(short sVisualIndex, Type type)
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];
            if (pTrigger.GetType() == type && pTrigger.sVisualIndex == sVisualIndex)
            {
                pTrigger.OnDestroy();
                m_lstTrigger.RemoveAt(iTriggerCount);
                pTrigger = null;
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    /// <summary>
    /// Trigger indexes from CreateTrigger are distinct, so this drops at most one of the triggers
    /// added through it.
    /// </summary>
    public void RemoveTriggerIndex(int iTriggerIndex)
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];
            if (pTrigger.iTriggerIndex == iTriggerIndex)
            {
                pTrigger.OnDestroy();
                m_lstTrigger.RemoveAt(iTriggerCount);
                pTrigger = null;
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    /// <summary>
    /// Removes every trigger of the type with the same index except the one with the given trigger
    /// index, so a trigger can clear its duplicates while keeping itself.
    /// </summary>
    public void RemoveTriggerAllNotMe(int iIndex, Type type, int iTriggerIndex)
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];
            if (pTrigger.GetType() == type && pTrigger.iIndex == iIndex && pTrigger.iTriggerIndex != iTriggerIndex)
            {
                pTrigger.OnDestroy();
                m_lstTrigger.RemoveAt(iTriggerCount);
                pTrigger = null;
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    public void RemoveTriggerAllNotMe(short sVisualIndex, Type type, int iTriggerIndex)
    {
        CTrigger pTrigger = null;
        int iTriggerCount = 0;
        while (iTriggerCount < m_lstTrigger.Count)
        {
            pTrigger = m_lstTrigger[iTriggerCount];
            if (pTrigger.GetType() == type && pTrigger.sVisualIndex == sVisualIndex && pTrigger.iTriggerIndex != iTriggerIndex)
            {
                pTrigger.OnDestroy();
                m_lstTrigger.RemoveAt(iTriggerCount);
                pTrigger = null;
            }
            else
            {
                iTriggerCount++;
            }
        }
    }

    /// <summary>
    /// Pushes back only the first matching trigger that has not started yet, moving start and end
    /// together so its length is unchanged: start 5, end 8 and delay 2 give 7 and 9. Started
    /// triggers are passed over.
    /// </summary>
    public void DelayTriggerBeforeStartDelay(int iIndex, Type type, float fDelayTime)
    {
        CTrigger pTrigger = null;

        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            pTrigger = m_lstTrigger[i];
            if (pTrigger == null)
            {
                continue;
            }

            if (pTrigger.GetType() == type && pTrigger.iIndex == iIndex && !pTrigger.bStart)
            {
                pTrigger.fStartTime += fDelayTime;
                pTrigger.fEndTime += fDelayTime;
                break;
            }
        }
    }

    /// <summary>
    /// Shifts the first match whether or not it has started. For a started trigger Start is not
    /// repeated, and if the new start lies in the future, its updates pause until that time passes.
    /// </summary>
    public void DelayTrigger(int iIndex, Type type, float fDelayTime)
    {
        CTrigger pTrigger = null;

        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            pTrigger = m_lstTrigger[i];
            if (pTrigger.GetType() == type && pTrigger.iIndex == iIndex)
            {
                pTrigger.fStartTime += fDelayTime;
                pTrigger.fEndTime += fDelayTime;
                break;
            }
        }
    }

    public void DelayTrigger(short sVisualIndex, Type type, float fDelayTime)
    {
        CTrigger pTrigger = null;

        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            pTrigger = m_lstTrigger[i];
            if (pTrigger.GetType() == type && pTrigger.sVisualIndex == sVisualIndex)
            {
                pTrigger.fStartTime += fDelayTime;
                pTrigger.fEndTime += fDelayTime;
                break;
            }
        }
    }

    /// <summary>
    /// Shifts every trigger by the same delay except those whose exact type is in lstTypeCancel; a
    /// null list delays them all. Started triggers are shifted too, so pushing a start past the
    /// current time pauses their updates until then.
    /// </summary>
    public void DelayTriggerAll(float fDelayTime, List<Type> lstTypeCancel = null)
    {
        CTrigger pTrigger = null;
        for (int i = 0; i < m_lstTrigger.Count; i++)
        {
            pTrigger = m_lstTrigger[i];
            bool bDelay = true;

            if (lstTypeCancel != null)
            {
                foreach (Type type in lstTypeCancel)
                {
                    if (pTrigger.GetType() == type)
                    {
                        bDelay = false;
                        break;
                    }
                }
            }

            if (bDelay)
            {
                pTrigger.fStartTime += fDelayTime;
                pTrigger.fEndTime += fDelayTime;
            }
        }
    }
}
