/*
 * Reads one sticker record from a table stream and adds it to Table.Sticker keyed by Num. The
 * record keeps a Group number, atlas and sprite names, a resize flag and two coordinate pairs.
 */
using UnityEngine;
using System.IO;

public class Sticker : BReader
{
    public int Num;
    public int Group;
    public int code_name;
    public string name;
    public string atlas_sticker;
    public string sprite_sticker;
    public bool resize;
    public int display_x;
    public int display_y;
    public int position_x;
    public int position_y;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        Group = br.ReadInt32();
        code_name = br.ReadInt32();
        name = br.ReadString();
        atlas_sticker = br.ReadString();
        sprite_sticker = br.ReadString();
        // The one-byte resize flag is followed by four 32-bit integers, so each row ends with 17
        // fixed bytes.
        resize = br.ReadBoolean();
        display_x = br.ReadInt32();
        display_y = br.ReadInt32();
        position_x = br.ReadInt32();
        position_y = br.ReadInt32();

        return true;
    }

    public override bool Regist()
    {
        Table.Sticker.Add(NUM, this);
        return true;
    }
}
