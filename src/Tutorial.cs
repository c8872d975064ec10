/*
 * Reads one tutorial record from a table stream and adds it to Table.Tutorial keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Tutorial : BReader
{
    public int Num;
    public string Scene;
    public byte Group;
    public byte Index;
    public byte Condition;
    public string Prefab1;
    public byte ParentNode;
    public int code_comment;
    public string process_event;
    public string icon_comment;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        Scene = br.ReadString();
        // Group, Index and Condition are consecutive single bytes, and each ranges from 0 to 255.
        Group = br.ReadByte();
        Index = br.ReadByte();
        Condition = br.ReadByte();
        Prefab1 = br.ReadString();
        // ParentNode is one byte, followed by a 32-bit code_comment and then two strings.
        ParentNode = br.ReadByte();
        code_comment = br.ReadInt32();
        process_event = br.ReadString();
        icon_comment = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.Tutorial.Add(NUM, this);
        return true;
    }
}
