/*
 * Reads one theme record and adds it to Table.Theme keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Theme : BReader
{
    public int Num;
    public int code_name;
    public string name;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        // code_name is a 32-bit integer read ahead of the name string.
        code_name = br.ReadInt32();
        name = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.Theme.Add(NUM, this);
        return true;
    }
}
