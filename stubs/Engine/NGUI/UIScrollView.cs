// Stand-in for NGUI's UIScrollView: the code only indexes it by name.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
