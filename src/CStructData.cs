using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Part-to-item-indexes map for one menu.
/// </summary>
public class dic_intlist
{    // 파츠 나누기
    public Dictionary<int, List<int>> sublist = new Dictionary<int, List<int>>();
}
/// <summary>
/// Item index with its menu and part ids.
/// </summary>
public struct int_dbyte
{
    public int index;
    public byte menu, part;

    public int_dbyte(int _index, byte _menu, byte _part)
    {
        index = _index;
        menu = _menu;
        part = _part;
    }
}
/// <summary>
/// Placed sticker: its sticker index and position (CUserInfo, the dress file).
/// </summary>
public struct int_vector2
{
    public int index;
    public Vector2 pos;
}
/// <summary>
/// Sound entry for an animation index (CSoundControl.GetSoundTable); nothing fills it yet.
/// </summary>
public struct stSoundTable
{
}
