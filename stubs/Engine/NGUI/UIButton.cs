// Stand-in for NGUI's UIButton with the game's own fPressedTime field: a click (OnClick, what a
// tap on the button's collider reaches) runs the onClick handlers.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;
	public bool tweenColor = true;
	public float fPressedTime;

	/// <summary>
	/// A click reaches only a shown, enabled button whose collider (if it has one) is on. Returns
	/// whether the handlers ran.
	/// </summary>
	public bool OnClick()
	{
		if (!enabled || !isEnabled || !gameObject.activeInHierarchy)
			return false;

		Collider pCollider = GetComponent<Collider>();
		if (pCollider != null && !pCollider.enabled)
			return false;

		fPressedTime = Time.time;
		EventDelegate.Execute(onClick);
		return true;
	}
}
