// Stand-in for NGUI's UIDragDropItem with the game's own OnDropEndPos hook: a press, and a release
// over a surface, which moves the item into the surface's container and reports where it ended.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public bool cloneOnDrag;

	protected virtual void OnPress(bool isPressed)
	{
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		UIDragDropContainer pContainer = surface != null ? surface.GetComponent<UIDragDropContainer>() : null;
		if (pContainer == null || !pContainer.enabled)
			return;

		transform.parent = pContainer.reparentTarget != null ? pContainer.reparentTarget : pContainer.transform;
		OnDropEndPos(gameObject.GetInstanceID(), transform.localPosition);
	}

	protected virtual void OnDropEndPos(int iInstanceID, Vector3 v3Pos)
	{
	}
}
