// Stand-in for NGUI's UIInput: the typed value is kept and shown in the input's label (its first
// UILabel child, if any); a change runs onChange, Submit (the enter key) runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string defaultText = string.Empty;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string m_strValue = string.Empty;

	public string value
	{
		get { return m_strValue; }
		set
		{
			if (value == null)
				value = string.Empty;
			if (m_strValue == value)
				return;

			m_strValue = value;
			UILabel label = GetComponentInChildren<UILabel>(true);
			if (label != null)
				label.text = value;
			EventDelegate.Execute(onChange);
		}
	}

	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
