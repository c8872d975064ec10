/*
 * Reads one sticker-group record from a table stream and adds it to Table.StickerGroup keyed by
 * Num.
 */
using UnityEngine;
using System.IO;

public class StickerGroup : BReader
{
    public int Num;
    public int code_name;
    public string name;
    public string atlas_sticker;
    public string sprite_sticker;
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
        code_name = br.ReadInt32();
        name = br.ReadString();
        atlas_sticker = br.ReadString();
        sprite_sticker = br.ReadString();
        // have_item is one byte and price is two, so a row ends with 3 fixed bytes after the
        // sprite string.
        have_item = br.ReadBoolean();
        price = br.ReadInt16();

        return true;
    }

    public override bool Regist()
    {
        Table.StickerGroup.Add(NUM, this);
        return true;
    }
}
