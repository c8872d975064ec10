/*
 * Reads one scratch record from a table stream and adds it to Table.Scratch keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Scratch : BReader
{
    public int Num;
    public string title;
    public string atlas;
    public string sprite;
    public string date_start;
    public string date_end;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        title = br.ReadString();
        atlas = br.ReadString();
        sprite = br.ReadString();
        // date_start and date_end are kept as raw strings, and no date parsing happens here.
        date_start = br.ReadString();
        date_end = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.Scratch.Add(NUM, this);
        return true;
    }
}
