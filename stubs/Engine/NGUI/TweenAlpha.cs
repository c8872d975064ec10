// Stand-in for NGUI's TweenAlpha: fades the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1.0f;
	public float to = 1.0f;

	protected override void Sample(float fFactor)
	{
		float fAlpha = from + (to - from) * fFactor;
		UIWidget pWidget = GetComponent<UIWidget>();
		if (pWidget != null)
			pWidget.alpha = fAlpha;
		UIPanel pPanel = GetComponent<UIPanel>();
		if (pPanel != null)
			pPanel.alpha = fAlpha;
	}
}
