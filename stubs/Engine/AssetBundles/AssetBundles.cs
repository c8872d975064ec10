// Stand-in for the AssetBundles package (an asset bundle manager). src/ only imports the namespace
// (CGamePlayScene: using AssetBundles) and calls nothing in it, so this file only makes the
// namespace exist.
namespace AssetBundles
{
    internal static class AssetBundlesNamespace
    {
    }
}
