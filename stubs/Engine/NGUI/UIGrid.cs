// Stand-in for NGUI's UIGrid: the code only tells it apart from other widgets by its type.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}
