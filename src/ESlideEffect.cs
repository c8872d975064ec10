/*
 * Makes this object's x scale follow the value of a UISlider on its parent. Rising values are
 * approached in fixed per-frame steps, falling values are applied at once, and the y scale is held
 * at 1.
 */
using UnityEngine;

public class ESlideEffect : MonoBehaviour
{
	private UISlider	slider;
	private float		fValue		= 0.1f;

	private Vector2		localscale	= Vector2.one;

	// Use this for initialization
	void Start () 
	{
		if( transform.parent == null )
			return;

		slider		= transform.parent.GetComponent<UISlider>();
		// The step size comes from deltaTime at Start. At 1/60 of a second it is about 0.0083, so
		// a climb from 0 to 1 takes about 120 frames, roughly two seconds at that rate.
		fValue		= Time.deltaTime / 0.2f * 0.1f;
	}

	// Update is called once per frame
	void Update () 
	{
		if( slider == null )
			return;

		if( slider.value == transform.localScale.x )
			return;

		if( slider.value > transform.localScale.x )
		{
			float fTemp	= transform.localScale.x + fValue;
			if( fTemp > slider.value )
				fTemp	= slider.value;

			SetSlider( fTemp );
		}
		else
		{
			SetSlider( slider.value );
		}
	}

	private void SetSlider( float scale )
	{
		localscale.x		= scale;
		transform.localScale= localscale;
	}
}
