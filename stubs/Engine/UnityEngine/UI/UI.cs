// Stand-in for the UnityEngine.UI namespace: the scripts name it in a using but use none of its
// widgets (NGUI draws their UI), so it holds only this marker.
namespace UnityEngine.UI
{
    internal static class CNamespace { }
}
