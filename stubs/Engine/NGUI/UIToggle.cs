// Stand-in for NGUI's UIToggle: the code only tells it apart from other widgets by its type.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
}
