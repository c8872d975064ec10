/*
 * Keeps, for each UI name, the scale, position, rotation and alpha tweener components found under
 * that UI, and restarts or halts them on request. load_tween must run first for a name. It
 * collects every tweener in the UI's children, inactive ones included, into a tween_object stored
 * in m_dicTween. Every other method looks the name up there and returns quietly when it is absent,
 * then walks the matching array, usually filtering by the tweener's GameObject name. A replay
 * always follows the same order: stop the tweener's coroutines, set from, to and the optional
 * duration, reset to the beginning, then play forward.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTweenControl : CControl
{
    /// <summary>
    /// Maps the UI name passed to load_tween to the tweeners collected from it; there is one entry
    /// per name, and a reload replaces it.
    /// </summary>
    private Dictionary<string, tween_object> m_dicTween = new Dictionary<string, tween_object>();

    #region CControl 멤버
    public CTweenControl(EControlID eControlID, float fUpdateTime) : base(eControlID, fUpdateTime)
	{}

	public override void OnDestroy()
	{
	}

	public override void Init()
	{
		// Init does no other setup, so the control reports itself loaded to the client at once.
		CSingleton<CClient>.Instance.AddControlLoadComplete();
	}

    public override void OnLoadControl()
    {
    }

    public override void Update()
	{
    }
	#endregion

	#region UI 이펙트 tween
	/// <summary>
	/// Forgets every collected tweener set but leaves the tweeners themselves as they are;
	/// afterwards a call for any name finds nothing until load_tween runs again.
	/// </summary>
	public void remove_all_tween()
    {
        m_dicTween.Clear();
    }

    /// <summary>
    /// UI에서 트위너를 받아오는 작업
    /// </summary>
    public void load_tween(string name, bool active = false, bool proeccss_active = true)
    {
        // Dropping any earlier entry first keeps Dictionary.Add below from throwing on a reload;
        // if the UI then can't be found, the name is left with no entry at all.
        remove_tween(name);
        tween_object tw = new tween_object();
        tw.key = name;
        // When proeccss_active is set, the UI is shown or hidden according to active before its
        // components are read; the search below includes inactive children, so tweeners are found
        // either way.
        if (proeccss_active)
            pUI.ActiveUI(name, active, false);
        var ui = pUI.GetUI(name);
        if (ui == null)
            return;

        // Passing true includes inactive children, and each array is empty rather than null when
        // no tweener of that kind exists, so the loops elsewhere simply do nothing.
        tw.tweenscale = ui.GetComponentsInChildren<TweenScale>(true);
        tw.tweenposition = ui.GetComponentsInChildren<TweenPosition>(true);
        tw.tweenrotation = ui.GetComponentsInChildren<TweenRotation>(true);
        tw.tweenalpha = ui.GetComponentsInChildren<TweenAlpha>(true);
		
		m_dicTween.Add(name, tw);
    }

    /// <summary>
    /// 회전 움직임을 멈춤
    /// </summary>
    public void stop_to_rotation(string name, string target)
    {
        // Disables, rather than resets, every rotation tweener whose GameObject name equals
        // target, so it freezes where it is; all matches are affected, not only the first.
        if (!m_dicTween.ContainsKey(name))
            return;
        for (int i = 0; i < m_dicTween[name].tweenrotation.Length; i++)
        {
            if (m_dicTween[name].tweenrotation[i].name != target)
                continue;
            m_dicTween[name].tweenrotation[i].enabled = false;
        }
    }
    /// <summary>
    /// 위치 움직임을 멈춤
    /// </summary>
    public void stop_to_position(string name, string target)
    {
        // Same pattern as stop_to_rotation, applied to the position tweeners.
        if (!m_dicTween.ContainsKey(name))
            return;
        for (int i = 0; i < m_dicTween[name].tweenposition.Length; i++)
        {
            if (m_dicTween[name].tweenposition[i].name != target)
                continue;
            m_dicTween[name].tweenposition[i].enabled = false;
        }
    }
    /// <summary>
    /// 크기 변경을 멈춤
    /// </summary>
    public void stop_to_scale(string name, string target)
    {
        // Same pattern as stop_to_rotation, applied to the scale tweeners.
        if (!m_dicTween.ContainsKey(name))
            return;
        for (int i = 0; i < m_dicTween[name].tweenscale.Length; i++)
        {
            if (m_dicTween[name].tweenscale[i].name != target)
                continue;
            m_dicTween[name].tweenscale[i].enabled = false;
        }
    }
    /// <summary>
    /// 투명도 변경을 멈춤
    /// </summary>
    public void stop_to_alpha(string name, string target)
    {
        // Same pattern as stop_to_rotation, applied to the alpha tweeners.
        if (!m_dicTween.ContainsKey(name))
            return;
        for (int i = 0; i < m_dicTween[name].tweenalpha.Length; i++)
        {
            if (m_dicTween[name].tweenalpha[i].name != target)
                continue;
            m_dicTween[name].tweenalpha[i].enabled = false;
        }
    }

    /// <summary>
    /// 지정된 타겟의 트위너를 모두 재생
    /// </summary>
    /// <param name="name">불러온 UI의 이름</param>
    public void reset_to_play(string name)
    {
        // Restarts every tweener of every kind for the loaded UI from its current start values,
        // without changing from, to or duration.
        if (!m_dicTween.ContainsKey(name))
            return;
        // The UI is activated before the tweeners are restarted, so they play on a visible object.
        pUI.ActiveUI(name, true, false);
        for (int i = 0; i < m_dicTween[name].tweenrotation.Length; i++)
        {
            // Each tweener is stopped, rewound to its start and played forward; the same three
            // steps repeat below for the position, scale and alpha arrays.
            m_dicTween[name].tweenrotation[i].StopAllCoroutines();
            m_dicTween[name].tweenrotation[i].ResetToBeginning();
            m_dicTween[name].tweenrotation[i].PlayForward();
        }
        for (int i = 0; i < m_dicTween[name].tweenposition.Length; i++)
        {
            m_dicTween[name].tweenposition[i].StopAllCoroutines();
            m_dicTween[name].tweenposition[i].ResetToBeginning();
            m_dicTween[name].tweenposition[i].PlayForward();
        }
        for (int i = 0; i < m_dicTween[name].tweenscale.Length; i++)
        {
            m_dicTween[name].tweenscale[i].StopAllCoroutines();
            m_dicTween[name].tweenscale[i].ResetToBeginning();
            m_dicTween[name].tweenscale[i].PlayForward();
        }
        for (int i = 0; i < m_dicTween[name].tweenalpha.Length; i++)
        {
            m_dicTween[name].tweenalpha[i].StopAllCoroutines();
            m_dicTween[name].tweenalpha[i].ResetToBeginning();
            m_dicTween[name].tweenalpha[i].PlayForward();
        }
    }

    /// <summary>
    /// 지정된 트위너 중 scaler만 재생
    /// </summary>
    /// <param name="name">불러온 UI의 이름</param>
    /// <param name="from">애니메이션 시작값</param>
    /// <param name="to">애니메이션 끝값</param>
    /// <param name="duration">트위너의 재생시간(0초 이하인 경우 무시됨)</param>
    /// <param name="apply">활성화된 트위너 중 적용을 원하는 트위너의 게임오브젝트 리스트, null값은 모든 트위너</param>
    public void scale_tween(string name, Vector2 from, Vector2 to, float duration = 0.0f, List<string> apply = null)
    {
        // Returns early when the name was never loaded or the UI has no scale tweeners.
        if (!m_dicTween.ContainsKey(name))
            return;
        if (m_dicTween[name].tweenscale == null || m_dicTween[name].tweenscale.Length == 0)
            return;
        for(int i = 0; i < m_dicTween[name].tweenscale.Length; i++)
        {
            //특정 트위너만 작동
            if(apply != null)
            {
                // A null apply list replays every scale tweener; a non-null list replays only
                // those whose GameObject name is in it, so an empty list replays none.
                bool isApply = false;
                for (int j = 0; j < apply.Count; j++)
                {
                    if (m_dicTween[name].tweenscale[i].name == apply[j])
                    {
                        isApply = true;
                        break;
                    }
                }
                if (!isApply)
                    continue;
            }
            m_dicTween[name].tweenscale[i].StopAllCoroutines();
            // The new from and to values are written before the reset, so the rewind starts from
            // the new from value.
            m_dicTween[name].tweenscale[i].from = from;
            m_dicTween[name].tweenscale[i].to = to;
            // A duration of zero or less keeps the tweener's existing duration; for example, the
            // default 0.0f leaves it unchanged, while 0.5f sets half a second.
            if (duration > 0)
                m_dicTween[name].tweenscale[i].duration = duration;
            m_dicTween[name].tweenscale[i].ResetToBeginning();
            m_dicTween[name].tweenscale[i].PlayForward();
        }
    }
    /// <summary>
    /// Single-child overload: the same steps, but only tweeners whose GameObject name equals child
    /// are replayed, and duration has no default.
    /// </summary>
    public void scale_tween(string name, Vector2 from, Vector2 to, float duration, string child)
    {
        if (!m_dicTween.ContainsKey(name))
            return;
        if (m_dicTween[name].tweenscale == null || m_dicTween[name].tweenscale.Length == 0)
            return;
        for (int i = 0; i < m_dicTween[name].tweenscale.Length; i++)
        {
            //특정 트위너만 작동
            if (m_dicTween[name].tweenscale[i].name != child)
                continue;
            m_dicTween[name].tweenscale[i].StopAllCoroutines();
            m_dicTween[name].tweenscale[i].from = from;
            m_dicTween[name].tweenscale[i].to = to;
            if (duration > 0)
                m_dicTween[name].tweenscale[i].duration = duration;
            m_dicTween[name].tweenscale[i].ResetToBeginning();
            m_dicTween[name].tweenscale[i].PlayForward();
        }
    }

    /// <summary>
    /// 지정된 트위너 중 position만 재생
    /// </summary>
    /// <param name="name">불러온 UI의 이름</param>
    /// <param name="from">애니메이션 시작값</param>
    /// <param name="to">애니메이션 끝값</param>
    /// <param name="duration">트위너의 재생시간(0초 이하인 경우 무시됨)</param>
    /// <param name="apply">활성화된 트위너 중 적용을 원하는 트위너의 게임오브젝트 리스트, null값은 모든 트위너</param>
    public void position_tween(string name, Vector2 from, Vector2 to, float duration = 0.0f, List<string> apply = null)
    {
        // Position counterpart of the list overload of scale_tween, with the same apply and
        // duration rules.
        if (!m_dicTween.ContainsKey(name))
            return;
        if (m_dicTween[name].tweenposition == null || m_dicTween[name].tweenposition.Length == 0)
            return;
        for (int i = 0; i < m_dicTween[name].tweenposition.Length; i++)
        {
            //특정 트위너만 작동
            if (apply != null)
            {
                bool isApply = false;
                for (int j = 0; j < apply.Count; j++)
                {
                    if (m_dicTween[name].tweenposition[i].name == apply[j])
                    {
                        isApply = true;
                        break;
                    }
                }
                if (!isApply)
                    continue;
            }
            m_dicTween[name].tweenposition[i].StopAllCoroutines();
            m_dicTween[name].tweenposition[i].from = from;
            m_dicTween[name].tweenposition[i].to = to;
            if (duration > 0)
                m_dicTween[name].tweenposition[i].duration = duration;
            
            m_dicTween[name].tweenposition[i].ResetToBeginning();
            m_dicTween[name].tweenposition[i].PlayForward();
        }
    }
    /// <summary>
    /// Position overload for one named child that can also set the delay; the default of -1, or any
    /// negative value, keeps the tweener's current delay, while 0 or more replaces it.
    /// </summary>
    public void position_tween(string name, Vector2 from, Vector2 to, float duration, string child, float delay = -1)
    {
        if (!m_dicTween.ContainsKey(name))
            return;
        if (m_dicTween[name].tweenposition == null || m_dicTween[name].tweenposition.Length == 0)
            return;
        for (int i = 0; i < m_dicTween[name].tweenposition.Length; i++)
        {
            //특정 트위너만 작동
            if (m_dicTween[name].tweenposition[i].name != child)
                continue;
            m_dicTween[name].tweenposition[i].StopAllCoroutines();
            m_dicTween[name].tweenposition[i].from = from;
            m_dicTween[name].tweenposition[i].to = to;
            if (duration > 0)
                m_dicTween[name].tweenposition[i].duration = duration;
            if (delay >= 0)
                m_dicTween[name].tweenposition[i].delay = delay;
            
            m_dicTween[name].tweenposition[i].ResetToBeginning();
            m_dicTween[name].tweenposition[i].PlayForward();
        }
    }

    /// <summary>
    /// Replays the alpha tweeners named child between the float values from and to, with the same
    /// duration rule as the other replays.
    /// </summary>
    public void alpha_tween(string name, float from, float to, float duration, string child)
    {
        if (!m_dicTween.ContainsKey(name))
            return;
        if (m_dicTween[name].tweenalpha == null || m_dicTween[name].tweenalpha.Length == 0)
            return;
        for (int i = 0; i < m_dicTween[name].tweenalpha.Length; i++)
        {
            //특정 트위너만 작동
            if (m_dicTween[name].tweenalpha[i].name != child)
                continue;
            m_dicTween[name].tweenalpha[i].StopAllCoroutines();
            m_dicTween[name].tweenalpha[i].from = from;
            m_dicTween[name].tweenalpha[i].to = to;
            if (duration > 0)
                m_dicTween[name].tweenalpha[i].duration = duration;
            m_dicTween[name].tweenalpha[i].ResetToBeginning();
            m_dicTween[name].tweenalpha[i].PlayForward();
        }
    }

    /// <summary>
    /// Rotation counterpart taking Vector3 angles; only tweeners named child are touched.
    /// </summary>
    public void rotation_tween(string name, Vector3 from, Vector3 to, float duration, string child)
    {
        if (!m_dicTween.ContainsKey(name))
            return;
        if (m_dicTween[name].tweenrotation == null || m_dicTween[name].tweenrotation.Length == 0)
            return;
        for (int i = 0; i < m_dicTween[name].tweenrotation.Length; i++)
        {
            //특정 트위너만 작동
            if (m_dicTween[name].tweenrotation[i].name != child)
                continue;
            m_dicTween[name].tweenrotation[i].StopAllCoroutines();
            m_dicTween[name].tweenrotation[i].from = from;
            m_dicTween[name].tweenrotation[i].to = to;
            if (duration > 0)
                m_dicTween[name].tweenrotation[i].duration = duration;
            m_dicTween[name].tweenrotation[i].ResetToBeginning();
            m_dicTween[name].tweenrotation[i].PlayForward();
        }
    }

    /// <summary>
    /// Pins each position tweener not named in ignore to its object's current local position by
    /// making from and to equal; the tweener stays enabled, so any further playback holds the
    /// object still.
    /// </summary>
    public void end_tween_position(string name, List<string> ignore)
    {
        if (!m_dicTween.ContainsKey(name))
            return;
        for (int i = 0; i < m_dicTween[name].tweenposition.Length; i++)
        {
            bool skip = false;
            for(int j = 0; j < ignore.Count; j++)
            {
                if (m_dicTween[name].tweenposition[i].name == ignore[j])
                {
                    skip = true;
                    break;
                }
            }
            if (skip)
                continue;
            // Both ends take the position the object has at this moment; for example, an object
            // caught at (40, 10) gets from = to = (40, 10).
            m_dicTween[name].tweenposition[i].from = m_dicTween[name].tweenposition[i].transform.localPosition;
            m_dicTween[name].tweenposition[i].to = m_dicTween[name].tweenposition[i].transform.localPosition;
        }
    }

    /// <summary>
    /// 딕셔너리에서 tween지우기
    /// </summary>
    public void remove_tween(string name)
    {
        if (!m_dicTween.ContainsKey(name))
            return;
        m_dicTween.Remove(name);
    }

    /// <summary>
    /// 딕셔너리에서 tween있는지 체크
    /// </summary>
    public bool check_tween(string name)
    {
        // True only after a load_tween call that found the UI, and only until remove_tween or
        // remove_all_tween drops the entry.
        return m_dicTween.ContainsKey(name);
    }
	#endregion
}

/// <summary>
/// Holds the four tweener arrays collected for one UI; the fields start null, and load_tween fills
/// all four before storing the object.
/// </summary>
public class tween_object
{
    public TweenRotation[] tweenrotation    = null;
    public TweenPosition[] tweenposition    = null;
    public TweenScale[] tweenscale          = null;
    public TweenAlpha[] tweenalpha          = null;

    /// <summary>
    /// Set to the UI name that serves as the m_dicTween key.
    /// </summary>
    public string key = string.Empty;
}
