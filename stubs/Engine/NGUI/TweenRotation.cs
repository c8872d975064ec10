// Stand-in for NGUI's TweenRotation: turns its object (local Euler angles).
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float fFactor)
	{
		transform.localEulerAngles = from + (to - from) * fFactor;
	}
}
