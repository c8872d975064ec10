using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Stacked toast notices: up to five slots, each new one sliding in below the ones still showing
/// and fading over four seconds.
/// </summary>
public class CChildToastUI : CChildUI
{
    private byte obj_index;

    private byte pos_index;

    private CVisualControl pVisualControl;

    private CTweenControl pTweenControl;

    private List<Vector2> listPos = new List<Vector2>();

    public override bool Escape()
    {
        // The toast panel stays for the scene's later notices (saved style, chat): Escape goes on
        // to the scene.
        return false;
    }

    private void OnDestroy()
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
        this.pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        this.pTweenControl = (CTweenControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TWEEN_CONTROL);
        if (this.m_CUI.GetUI("child_toast(Clone)") != null)
        {
            this.m_CUI.SetPopupChildID("child_toast(Clone)", CChildUI.EChildID.toast);
        }
        else
        {
            this.pVisualControl.AddPopupUI("prefabs/ui/", "child_toast", CChildUI.EChildID.toast, "Anchor_Top");
        }
        // listPos holds the five slot offsets, 36 units apart, from 0 down to -144, and the one
        // below the last that a toast slides in from.
        this.pTweenControl.load_tween("group_toast", true, false);
        this.listPos.Clear();
        this.listPos.Add(new Vector2(0f, 0f));
        this.listPos.Add(new Vector2(0f, -36f));
        this.listPos.Add(new Vector2(0f, -72f));
        this.listPos.Add(new Vector2(0f, -108f));
        this.listPos.Add(new Vector2(0f, -144f));
        this.listPos.Add(new Vector2(0f, -180f));
    }

    public IEnumerator Toast(float delay, string txt)
    {
        yield return new WaitForSeconds(delay);
        this.m_CUI.EditUILabelText(this.m_CUI.SbString("txt_toast", this.obj_index), txt);
        // Slides from the slot below into pos_index; with five toasts still showing, a sixth takes
        // the last slot over the oldest label it reuses.
        int pos = (this.pos_index < 4) ? this.pos_index : 4;
        this.pTweenControl.position_tween("group_toast", this.listPos[pos + 1], this.listPos[pos], 0.4f, this.m_CUI.SbString("toast_item", this.obj_index), -1f);
        this.pTweenControl.alpha_tween("group_toast", 0f, 1f, 4f, this.m_CUI.SbString("bg_toast", this.obj_index));
        this.pTweenControl.alpha_tween("group_toast", 0f, 1f, 4f, this.m_CUI.SbString("txt_toast", this.obj_index));
        // Indices advance only after the tweens are started, so this toast uses the current slot.
        this.SetIndex();
        // Each toast frees its slot after the four seconds its fade lasts.
        base.Invoke("EndToastTime", 4f);
        yield break;
    }

    private void SetIndex()
    {
        // obj_index wraps at 5 to reuse the five label objects, while pos_index counts toasts
        // still showing and only drops in EndToastTime.
        this.obj_index += 1;
        this.pos_index += 1;
        if (this.obj_index >= 5)
        {
            this.obj_index = 0;
        }
    }

    private void EndToastTime()
    {
        this.pos_index -= 1;
    }
}
