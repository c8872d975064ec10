// Stand-in for NGUI's TweenColor: changes the colour of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float fFactor)
	{
		UIWidget pWidget = GetComponent<UIWidget>();
		if (pWidget == null)
			return;

		pWidget.color = new Color(from.r + (to.r - from.r) * fFactor, from.g + (to.g - from.g) * fFactor,
			from.b + (to.b - from.b) * fFactor, from.a + (to.a - from.a) * fFactor);
	}
}
