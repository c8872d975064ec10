/*
 * Holds plain per-scene fields, including a Unity async load operation.
 */
using UnityEngine;
using AssetBundles;

public class CGamePlayScene
{
    public bool bFirst;
    public int iRound;
    public int iSort;
    public string strName;
    public AsyncOperation pAsyncOperation;
}
