/*
 * Reads one message record from a table stream and adds it to Table.Message keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Message : BReader
{
    public int Num;
    public byte Tab;
    public int code_name;
    public string name;
    public byte size;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        // Tab and size are single bytes, so each ranges from 0 to 255.
        Tab = br.ReadByte();
        code_name = br.ReadInt32();
        name = br.ReadString();
        size = br.ReadByte();

        return true;
    }

    public override bool Regist()
    {
        Table.Message.Add(NUM, this);
        return true;
    }
}
