/*
 * Reads one cash-shop record from a table stream and registers it in Table.Cash under its Num.
 */
using UnityEngine;
using System.IO;

public class Cash : BReader
{
    public int Num;
    public int code_name;
    public string name;
    public byte pricetype;
    public int price;
    public byte count;
    public byte bouns;
    public string code_google;

    public override int NUM { get { return Num; } }

    /// <summary>
    /// Fields are read in file byte order, and strings use BinaryReader's length prefix, so
    /// reordering a line shifts every later field.
    /// </summary>
    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        code_name = br.ReadInt32();
        name = br.ReadString();
        pricetype = br.ReadByte();
        price = br.ReadInt32();
        count = br.ReadByte();
        bouns = br.ReadByte();
        code_google = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.Cash.Add(NUM, this);
        return true;
    }
}
