/*
 * Counts down a separate interval inside the trigger's window. Start sets a deadline fTimeEvent
 * seconds after the current Time.time, each Update reports the time left to the update callback,
 * and at the deadline the finish callback runs.
 */
using System;
using UnityEngine;

public class CTriggerTimer : CTrigger
{
    float m_fTimeLeft;
    float m_fTimeStamp;
    float m_fTimeEvent;

    bool m_bUsingTimer;

    Action m_onFinishAction;
    Action<float> m_onUpdateAction;

    public CTriggerTimer(float fStartTime, float fDurationTime, float fTimeEvent, Action onFinishAction, Action<float> onUpdateAction) : base(fStartTime, fDurationTime)
    {
        m_fTimeEvent = fTimeEvent;
        m_onFinishAction = onFinishAction;
        m_onUpdateAction = onUpdateAction;
    }

    public override void OnDestroy()
    {
    }

    public override void Start()
    {
        SetTimer(m_fTimeEvent);
    }

    public override void Update()
    {
        if (!m_bUsingTimer)
        {
            return;
        }

        CheckTimer();
    }

    void SetTimer(float time)
    {
        // The guard keeps the first deadline if SetTimer is reached again.
        if (m_bUsingTimer)
        {
            return;
        }

        m_bUsingTimer = true;
        m_fTimeStamp = Time.time + time;
    }

    void CheckTimer()
    {
        m_fTimeLeft = m_fTimeStamp - Time.time;

        // If the trigger's end time passes first, the manager destroys it and the finish callback
        // never runs.
        if (m_fTimeLeft <= 0.0f)
        {
            if (m_onFinishAction != null)
            {
                m_onFinishAction();
                m_bUsingTimer = false;
            }

            return;
        }

        if (m_onUpdateAction != null)
        {
            m_onUpdateAction(m_fTimeLeft);
        }
    }
}
