/*
 * Reads one icon record from a table stream and adds it to Table.Icon keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Icon : BReader
{
    public int Num;
    public string atlas;
    public string sprite;
    public string name;
    public int code_name;
    public bool have_item;
    public short price;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        atlas = br.ReadString();
        sprite = br.ReadString();
        name = br.ReadString();
        code_name = br.ReadInt32();
        have_item = br.ReadBoolean();
        // price is a 16-bit field, so it takes two bytes and holds values from -32768 to 32767.
        price = br.ReadInt16();

        return true;
    }

    public override bool Regist()
    {
        Table.Icon.Add(NUM, this);
        return true;
    }
}
