/*
 * Reads one item-set record and adds it to Table.ItemSets keyed by Num.
 */
using UnityEngine;
using System.IO;

public class ItemSets : BReader
{
    public short Num;
    public int code_name;
    public string name;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        // Num is 16-bit here, so it takes two bytes and NUM widens it to int.
        Num = br.ReadInt16();
        code_name = br.ReadInt32();
        name = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.ItemSets.Add(NUM, this);
        return true;
    }
}
