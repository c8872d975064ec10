// Stand-in for NGUI's UIPanel: alpha, depth and the clip rectangle are kept as state; a panel prints a
// line when it is shown or hidden, as widgets do.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1.0f;
	public int depth;

	/// <summary>
	/// The clip rectangle: x, y are its centre, z, w its width and height.
	/// </summary>
	public Vector4 baseClipRegion;

	void OnEnable()
	{
		UIWidget.PrintShown(gameObject, true);
	}

	void OnDisable()
	{
		UIWidget.PrintShown(gameObject, false);
	}

	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x, y, width, height);
	}

	public Vector2 GetViewSize()
	{
		return new Vector2(baseClipRegion.z, baseClipRegion.w);
	}
}
