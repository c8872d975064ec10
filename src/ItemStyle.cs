/*
 * Reads one item-style record from a table stream and adds it to Table.ItemStyle keyed by Num.
 */
using UnityEngine;
using System.IO;

public class ItemStyle : BReader
{
    public int Num;
    public short Quest;
    public string Name;
    public int Item;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        // Quest takes two bytes and Item takes four, matching the file layout.
        Quest = br.ReadInt16();
        Name = br.ReadString();
        Item = br.ReadInt32();

        return true;
    }

    public override bool Regist()
    {
        Table.ItemStyle.Add(NUM, this);
        return true;
    }
}
