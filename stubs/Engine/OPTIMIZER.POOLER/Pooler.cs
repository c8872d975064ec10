// Stand-in for the OPTIMIZER.POOLER package (an object pooler). src/ only imports the namespace
// (CDataControl: using OPTIMIZER.POOLER) and calls nothing in it, so this file only makes the
// namespace exist.
namespace OPTIMIZER.POOLER
{
    internal static class PoolerNamespace
    {
    }
}
