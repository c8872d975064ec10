/*
 * Reads one overlap record and adds it to Table.Overlap keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Overlap : BReader
{
    public int Num;
    public short Classification;
    public short Hide;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        // Each row is a fixed 8 bytes: 4 for Num and 2 for each of the two shorts.
        Num = br.ReadInt32();
        Classification = br.ReadInt16();
        Hide = br.ReadInt16();

        return true;
    }

    public override bool Regist()
    {
        Table.Overlap.Add(NUM, this);
        return true;
    }
}
