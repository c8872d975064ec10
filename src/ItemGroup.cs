/*
 * Reads one item-group record from a table stream and adds it to Table.ItemGroup keyed by Num.
 */
using UnityEngine;
using System.IO;

public class ItemGroup : BReader
{
    public int Num;
    public int code_group;
    public string group;
    public int item_index;
    public int sub_index;
    public string sprite;
    public string atlas;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        code_group = br.ReadInt32();
        group = br.ReadString();
        // item_index and sub_index are read as two consecutive 32-bit integers, between the group
        // string and the sprite string.
        item_index = br.ReadInt32();
        sub_index = br.ReadInt32();
        sprite = br.ReadString();
        atlas = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.ItemGroup.Add(NUM, this);
        return true;
    }
}
