// Stand-in for NGUI's UIWidget, the base of labels, sprites and textures: colour, size and pivot are
// kept as state, nothing is drawn. Widgets (and panels) print a line when they are shown or hidden.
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
	private bool m_bShown;

	// The object last printed as shown or hidden, so that its children, which follow it in the same
	// frame, are not printed again.
	private static GameObject s_goLastShown;
	private static bool s_bLastShown;
	private static int s_iLastFrame = -1;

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

	void OnEnable()
	{
		m_bShown = true;
		PrintShown(gameObject, true);
	}

	void OnDisable()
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

	/// <summary>
	/// "shown NAME" or "hidden NAME" for the topmost widget object that appears or disappears. An
	/// object destroyed while shown is not printed as hidden: that is a scene or popup going away,
	/// which the code hides first when a player would see it.
	/// </summary>
	internal static void PrintShown(GameObject go, bool bShown)
	{
		bool bInactive = false;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (s_iLastFrame == Time.frameCount && s_bLastShown == bShown && t.gameObject == s_goLastShown)
				return;
			if (!t.gameObject.activeSelf)
				bInactive = true;
		}
		if (!bShown && !bInactive)
			return;

		s_goLastShown = go;
		s_bLastShown = bShown;
		s_iLastFrame = Time.frameCount;
		Debug.Log((bShown ? "shown " : "hidden ") + go.name);
	}
}
