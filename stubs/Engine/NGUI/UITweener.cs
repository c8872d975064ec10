// Stand-in for NGUI's UITweener, the base of the Tween* classes: while enabled it moves its value
// from `from` to `to` over `duration` seconds of frames, after `delay`, then turns itself off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1.0f;
	public float delay;

	private float m_fTime;

	public void ResetToBeginning()
	{
		m_fTime = 0.0f;
		Sample(0.0f);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	void Update()
	{
		m_fTime += Time.deltaTime;
		if (m_fTime < delay)
			return;

		float fFactor = duration > 0.0f ? (m_fTime - delay) / duration : 1.0f;
		if (fFactor >= 1.0f)
		{
			Sample(1.0f);
			enabled = false;
			return;
		}
		Sample(fFactor);
	}

	/// <summary>
	/// Puts the value at the given point of the way, 0 being `from` and 1 being `to`.
	/// </summary>
	protected abstract void Sample(float fFactor);
}
