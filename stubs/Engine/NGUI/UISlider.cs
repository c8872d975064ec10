// Stand-in for NGUI's UISlider: the value (0 to 1) is kept, and a change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float m_fValue = 1.0f;

	public float value
	{
		get { return m_fValue; }
		set
		{
			float fValue = value < 0.0f ? 0.0f : (value > 1.0f ? 1.0f : value);
			if (m_fValue == fValue)
				return;

			m_fValue = fValue;
			EventDelegate.Execute(onChange);
		}
	}
}
