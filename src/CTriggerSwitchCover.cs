/*
 * Plays a screen transition as a trigger. Start instantiates the screen_switch_01 UI and, for a
 * non-white colour, tints its sprites and collects their transforms. Update grows each collected
 * cover to full scale after a delay read from its object name, and OnDestroy removes the UI and
 * calls the finish callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CTriggerSwitchCover : CTrigger
{
    private Action m_onFinishAction;
    private Color m_color = Color.white;
    private List<Transform> m_lstCovers = new List<Transform>();

    /// <summary>
    /// Maps cover object names to the number of seconds after the first update at which each cover
    /// starts to grow.
    /// </summary>
    private Dictionary<string, float> m_dicDelay = new Dictionary<string, float>();

    private CVisualControl pVisualControl;

    float update_time;
    float update_scale;
    float calc_scale;

    public CTriggerSwitchCover(float fStartTime, float fDurationTime, Color color, Action onFinishAction) : base(fStartTime, fDurationTime)
    {
        m_onFinishAction = onFinishAction;
        m_color = color;
    }

    public override void OnDestroy()
    {
        pVisualControl.pUI.RemoveDynamicUI("screen_switch_01(Clone)", true);

        if (m_onFinishAction != null)
        {
            m_onFinishAction();
        }
    }

    public override void Start()
    {
        // Cleared first because Dictionary.Add throws on a key that is already present.
        m_dicDelay.Clear();
        m_dicDelay.Add("delay_0", 0.0f);
        m_dicDelay.Add("delay_005", 0.05f);
        m_dicDelay.Add("delay_01", 0.1f);
        m_dicDelay.Add("delay_015", 0.15f);
        m_dicDelay.Add("delay_02", 0.2f);
        m_dicDelay.Add("delay_025", 0.25f);
        m_dicDelay.Add("delay_03", 0.3f);
        m_dicDelay.Add("delay_035", 0.35f);
        m_dicDelay.Add("delay_04", 0.4f);

        m_lstCovers.Clear();

        pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        pVisualControl.AddDynamicUI("prefabs/ui/", "screen_switch_01", string.Empty, "Anchor");

        // Covers are collected only here, so with white the list stays empty and Update leaves the
        // UI's own scales untouched.
        if (!m_color.Equals(Color.white))
        {
            var obj = pVisualControl.pUI.GetUI("screen_switch_01(Clone)");
            var covers = obj.GetComponentsInChildren<UISprite>(true);

            for (int i = 0; i < covers.Length; i++)
            {
                // Keeps each sprite's own alpha and takes only the RGB of the given colour.
                covers[i].color = new Color(m_color.r, m_color.g, m_color.b, covers[i].color.a);
                m_lstCovers.Add(covers[i].transform);
            }
        }
    }

    public override void Update()
    {
        // Scaling stops once about one second of updates has accumulated.
        if (update_time > 1.0f)
        {
            return;
        }

        if (m_lstCovers == null)
        {
            return;
        }

        if (m_lstCovers.Count == 0)
        {
            return;
        }

        update_time += Time.deltaTime;
        // Growth is 1/0.3 per second: a cover at scale 0 named delay_02 starts growing at 0.2
        // seconds and reaches 1 about 0.3 seconds later. Names missing from the table are never
        // scaled.
        update_scale = Time.deltaTime / 0.3f;

        for (int i = 0; i < m_lstCovers.Count; i++)
        {
            if (!m_dicDelay.ContainsKey(m_lstCovers[i].name))
            {
                continue;
            }

            if (m_dicDelay[m_lstCovers[i].name] > update_time)
            {
                continue;
            }

            if (m_lstCovers[i].localScale.x >= 1)
            {
                continue;
            }

            calc_scale = m_lstCovers[i].localScale.x + update_scale;
            if (calc_scale > 1.0f)
            {
                calc_scale = 1.0f;
            }

            m_lstCovers[i].localScale = new Vector2(calc_scale, calc_scale);
        }
    }
}
