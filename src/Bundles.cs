/*
 * Bundle table row: Read fills it from a binary stream after the base fields, in the fixed order
 * Num, Scene, Type, Bundle, and Regist stores it in Table.Bundles under Num.
 */
using System.IO;

public class Bundles : BReader
{
    public int Num;
    public string Scene;
    public byte Type;
    public string Bundle;

    public Bundles()
        : base()
    {

    }

    public override int NUM
    {
        get { return Num; }
    }
    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
            return false;

        Num = br.ReadInt32();
        Scene = br.ReadString();
        Type = br.ReadByte();
        Bundle = br.ReadString();

        return true;
    }
    public override bool Regist()
    {
        Table.Bundles.Add(NUM, this);
        return true;
    }
}
