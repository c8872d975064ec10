/*
 * Reads one quest record from a table stream and adds it to Table.Quest keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Quest : BReader
{
    public int Num;
    public int code_name;
    public string name;
    public int code_content;
    public string content;
    public byte questgroup;
    public short questtype;
    public short condition;
    public int clearcount;
    public byte rewardtype;
    public int reward;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        code_name = br.ReadInt32();
        name = br.ReadString();
        // code_name and code_content are each read as 32-bit integers immediately before the name
        // and content strings.
        code_content = br.ReadInt32();
        content = br.ReadString();
        questgroup = br.ReadByte();
        // questtype and condition are 16-bit, and clearcount and reward are 32-bit, with
        // single-byte fields between them.
        questtype = br.ReadInt16();
        condition = br.ReadInt16();
        clearcount = br.ReadInt32();
        rewardtype = br.ReadByte();
        reward = br.ReadInt32();

        return true;
    }

    public override bool Regist()
    {
        Table.Quest.Add(NUM, this);
        return true;
    }
}
