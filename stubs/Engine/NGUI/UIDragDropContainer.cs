// Stand-in for NGUI's UIDragDropContainer: a surface that takes dropped items, under reparentTarget
// when it is set, else under itself.
using UnityEngine;

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
