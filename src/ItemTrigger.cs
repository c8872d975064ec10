/*
 * Reads one item-trigger record from a table stream and adds it to Table.ItemTrigger keyed by Num.
 */
using UnityEngine;
using System.IO;

public class ItemTrigger : BReader
{
    public int Num;
    public int index;
    public byte trigger;
    public int trigger_event;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        index = br.ReadInt32();
        // trigger is one byte between 32-bit fields, which gives a fixed 13-byte row.
        trigger = br.ReadByte();
        trigger_event = br.ReadInt32();

        return true;
    }

    public override bool Regist()
    {
        Table.ItemTrigger.Add(NUM, this);
        return true;
    }
}
