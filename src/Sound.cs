/*
 * Reads one sound record and adds it to Table.Sound keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Sound : BReader
{
    public byte Num;
    public string name;
    public string filename;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        // Num is a single byte, so sound keys range from 0 to 255.
        Num = br.ReadByte();
        name = br.ReadString();
        filename = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.Sound.Add(NUM, this);
        return true;
    }
}
