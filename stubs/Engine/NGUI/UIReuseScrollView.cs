// Stand-in for the reuse grid's UIReuseScrollView, the scroll view around a UIReuseGrid: the code
// only indexes it by name.
using UnityEngine;

public class UIReuseScrollView : MonoBehaviour
{
}
