// Stand-in for NGUI's UICamera: currentTouch is the touch being handled (its last object touched),
// null when no touch is under way. The host's taps go straight to UIButton.OnClick.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject last;
	}

	public static MouseOrTouch currentTouch;
}
