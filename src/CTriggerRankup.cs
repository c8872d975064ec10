/*
 * Animates a rank score counting up by a gained score as a trigger. Start finds the starting
 * point, opens the rank_levelup popup and hides the level-up effect. Each Update then advances a
 * running count and refreshes the labels, slider and glow for the rank the current point falls in,
 * and plays the rank-up tweens when that rank rises. When the count reaches the score it stops and
 * calls the finish callback; OnDestroy does nothing.
 */
using System;
using UnityEngine;

public class CTriggerRankup : CTrigger
{
    private byte m_score;
    private int m_total;

    private int m_pre_index;

    private float m_calc;
    private float m_time;

    private int m_point;

    private bool m_bProgress;

    private Action m_onFinishAction;

    private CUI pUI;
    private CVisualControl pVisualControl;
    private CDataControl pDataControl;
    private CTweenControl pTweenControl;

    public CTriggerRankup(float fStartTime, float fDurationTime, byte score, int total, Action onFinishAction) : base(fStartTime, fDurationTime)
    {
        m_onFinishAction = onFinishAction;
        m_score = score;
        m_total = total;
    }

    public override void OnDestroy()
    {
    }

    public override void Start()
    {
        pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        pTweenControl = (CTweenControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TWEEN_CONTROL);

        // Point before the gain: total 300 and score 50 start the count at 250.
        m_point = m_total - m_score;

        var rank = pDataControl.GetRankToPoint(m_point);
        var topRank = pDataControl.GetRankToPoint(m_total);

        // If either point has no rank, the progress flag stays off and Update does nothing.
        if (rank == null || topRank == null)
        {
            return;
        }

        // The per-frame step is fixed from the Start frame: score 50 and deltaTime 0.02 give 1
        // point a frame, so the count takes about 50 frames, roughly one second at a steady frame
        // rate.
        m_time = m_score * Time.deltaTime / 1.0f;
        m_pre_index = rank.Num;

        pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        pUI = pVisualControl.pUI;

        pVisualControl.AddPopupUI("prefabs/game/", "rank_levelup", CChildUI.EChildID.none, "Anchor");
        pUI.ActiveUI("effect_levelup", false, true);

        m_bProgress = true;
    }

    public override void Update()
    {
        if (!m_bProgress)
        {
            return;
        }

        CalcProgress();
    }

    private void CalcProgress()
    {
        if (m_calc >= m_score)
        {
            m_bProgress = false;
            if (m_onFinishAction != null)
            {
                m_onFinishAction();
            }
            return;
        }

        m_calc += m_time;
        // The last step stops at the score, so the count never passes the real total.
        if (m_calc > m_score)
        {
            m_calc = m_score;
        }
        int point = m_point + Mathf.RoundToInt(m_calc);
        var rank = pDataControl.GetRankToPoint(point);
        if (rank == null)
        {
            m_bProgress = false;
            return;
        }

        var target = pDataControl.GetNextPoint(rank.Num);

        var total = (target - rank.Point);
        var diff = target - (m_point + m_calc);

        // Fraction of the way through the current rank: a rank floor of 100, a next threshold of
        // 200 and point 150 give a diff of 50 over 100, so 0.5, clamped to the range 0 to 1.
        var amount = 1 - (diff / total);
        if (amount <= 0)
        {
            amount = 0;
        }
        if (amount >= 1)
        {
            amount = 1;
        }
        // The remaining score shown runs one step ahead: score 50, count 20 and step 1 give 50 -
        // 21 = 29, floored at 0.
        var approx = Mathf.FloorToInt(m_calc + m_time);
        var plus = m_score - approx;
        if (plus < 0)
        {
            plus = 0;
        }

        pUI.EditUILabelText("txt_minus_rank", plus.ToString());
        pUI.EditUILabelText("txt_rankscore_rank", pUI.SbString(point, "/", target));
        pUI.EditUILabelText("txt_rankscore_shadow", pUI.SbString(point, "/", target));
        pUI.EditUISliderValue("rankup_slider", amount);
        pUI.SetAlpha("slider_rankup_glow", amount, false);

        // m_pre_index tracks the highest rank reached, so the label update and tweens fire once
        // per new rank.
        if (m_pre_index < rank.Num)
        {
            m_pre_index = rank.Num;
            pUI.EditUILabelText("txt_rankup_rank", rank.code_rank);
            pUI.EditUILabelText("txt_rankup_shadow", rank.code_rank);
            pUI.ActiveUI("effect_levelup", true, true);
            pUI.ActiveUI("group_next_rank", true, true);
            pTweenControl.alpha_tween("update_rank(Clone)", 1.0f, 0, 0.66f, "txt_rankup_rank");
            pTweenControl.alpha_tween("update_rank(Clone)", 1.0f, 0, 0.66f, "txt_rankup_fog");
            pTweenControl.alpha_tween("update_rank(Clone)", 0, 1.0f, 0.66f, "txt_rankup_rank_next");
            pTweenControl.alpha_tween("update_rank(Clone)", 0, 1.0f, 0.66f, "txt_rankup_fog_next");
        }
    }
}
