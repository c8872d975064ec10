/*
 * Fills a cover sprite from empty toward full as a trigger. Start adds the cover_rank UI and
 * resets the sprite's fill, Update raises the fill by a fixed step each frame, and OnDestroy calls
 * the finish callback.
 */
using System;
using UnityEngine;

public class CTriggerRankCover : CTrigger
{
    private bool m_update;

    private float m_amount = 0.1f;
    private float m_durationTime;
    private float m_unit;

    private UISprite sprite;

    private Action m_onFinishAction;
    private CVisualControl pVisualControl;

    public CTriggerRankCover(float fStartTime, float fDurationTime, Action onFinishAction) : base(fStartTime, fDurationTime)
    {
        m_durationTime = fDurationTime;
        m_onFinishAction = onFinishAction;
    }

    public override void OnDestroy()
    {
        if (m_onFinishAction != null)
        {
            m_onFinishAction();
        }
    }

    public override void Start()
    {
        pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        pVisualControl.AddDynamicUI("prefabs/game/", "cover_rank", string.Empty, "Anchor");
        sprite = pVisualControl.pUI.GetUISpriteComponent("bg_cover_rank");
        if (sprite == null)
        {
            return;
        }

        sprite.fillAmount = 0;
        // The step per frame comes from the Start frame's deltaTime: duration 2 and deltaTime
        // 0.016 give 0.008, so the fill goes from 0.1 to 1 in about 113 frames.
        m_unit = 1 / m_durationTime * Time.deltaTime;
        m_update = true;
    }

    public override void Update()
    {
        if (!m_update || sprite == null)
        {
            return;
        }

        if (m_amount >= 1)
        {
            return;
        }

        m_amount += m_unit;
        if (m_amount > 1)
        {
            m_amount = 1;
        }

        sprite.fillAmount = m_amount;
    }
}
