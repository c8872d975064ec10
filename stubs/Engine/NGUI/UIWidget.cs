// Stand-in for NGUI's UIWidget, the base of labels, sprites and textures: colour, size and pivot are
// kept as state, nothing is drawn. Widgets (and panels) print a line when they are shown or hidden.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;

	// True while the widget is in the scene, active and enabled (between OnEnable and OnDisable).
	[System.NonSerialized]
	protected bool m_bShown;

	// The objects printed as shown or hidden in this frame (or since the host's action began): what
	// appears or disappears with them (their children) is not printed again.
	private static HashSet<GameObject> s_setShown = new HashSet<GameObject>();
	private static HashSet<GameObject> s_setHidden = new HashSet<GameObject>();
	private static int s_iGroupFrame = -1;
	private static bool s_bGroupEnded;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	protected virtual void OnEnable()
	{
		m_bShown = true;
		PrintShown(gameObject, true);
	}

	protected virtual void OnDisable()
	{
		m_bShown = false;
		PrintShown(gameObject, false);
	}

	/// <summary>
	/// One plain line for what a player would see change on this widget, only while it is shown.
	/// </summary>
	protected void Show(string strKind, string strValue)
	{
		if (m_bShown)
			Debug.Log(strKind + " " + name + ": " + strValue);
	}

	void LateUpdate()
	{
		// A frame's changes end here, so the host's next action starts a new group.
		s_bGroupEnded = true;
	}

	/// <summary>
	/// "shown NAME" or "hidden NAME" for the topmost widget object that appears or disappears. An
	/// object destroyed while shown is not printed as hidden: that is a scene or popup going away,
	/// which the code hides first when a player would see it.
	/// </summary>
	internal static void PrintShown(GameObject go, bool bShown)
	{
		if (s_bGroupEnded || s_iGroupFrame != Time.frameCount)
		{
			s_setShown.Clear();
			s_setHidden.Clear();
			s_iGroupFrame = Time.frameCount;
			s_bGroupEnded = false;
		}
		if (bShown ? s_setShown.Contains(go) : s_setHidden.Contains(go))
			return;

		// An object printed with the other state in this group prints its change back.
		bool bPrinted = (bShown ? s_setHidden : s_setShown).Remove(go);
		bool bInactive = !go.activeSelf;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
		{
			if (!bPrinted && (s_setShown.Contains(t.gameObject) || (!bShown && s_setHidden.Contains(t.gameObject))))
				return;
			if (!t.gameObject.activeSelf)
				bInactive = true;
		}
		if (!bShown && !bInactive)
			return;

		(bShown ? s_setShown : s_setHidden).Add(go);
		Debug.Log((bShown ? "shown " : "hidden ") + go.name);
	}
}
