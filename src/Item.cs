/*
 * Reads one item record, the widest table row, from a binary stream and adds it to Table.Item
 * keyed by Num. Read pulls fields strictly in the file's byte order: small codes as single bytes,
 * flags as one-byte booleans, counts and prices as 16-bit values, and strings with BinaryReader's
 * length prefix.
 */
using UnityEngine;
using System.IO;

public class Item : BReader
{
    public int Num;
    public byte parts_menu;
    public byte sub_part;
    public byte parts_group;
    public byte category;
    public string numbering;
    public short classification;
    public int code_class;
    public string classname;
    public short sets;
    public byte zoompoint;
    public bool base_equip;
    public bool view_inventory;
    public bool have_item;
    public byte rare;
    public short price;
    public byte skin;
    public bool necessary;
    public int code_name;
    public string name;
    public string atlas;
    public string sprite1;
    public byte depth1;
    public string sprite2;
    public byte depth2;
    public string sprite3;
    public byte depth3;
    public string icon_atlas;
    public string icon;

    public override int NUM { get { return Num; } }

    /// <summary>
    /// A row starts with 4 bytes for Num, then mixes fixed-width fields with strings, so its length
    /// varies with the strings; a wrong width anywhere misaligns every later field and every later
    /// row.
    /// </summary>
    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        parts_menu = br.ReadByte();
        sub_part = br.ReadByte();
        parts_group = br.ReadByte();
        category = br.ReadByte();
        numbering = br.ReadString();
        classification = br.ReadInt16();
        code_class = br.ReadInt32();
        classname = br.ReadString();
        sets = br.ReadInt16();
        zoompoint = br.ReadByte();
        base_equip = br.ReadBoolean();
        view_inventory = br.ReadBoolean();
        have_item = br.ReadBoolean();
        rare = br.ReadByte();
        price = br.ReadInt16();
        skin = br.ReadByte();
        necessary = br.ReadBoolean();
        code_name = br.ReadInt32();
        name = br.ReadString();
        atlas = br.ReadString();
        // The three sprite and depth pairs alternate string then byte, matching the file's layout.
        sprite1 = br.ReadString();
        depth1 = br.ReadByte();
        sprite2 = br.ReadString();
        depth2 = br.ReadByte();
        sprite3 = br.ReadString();
        depth3 = br.ReadByte();
        icon_atlas = br.ReadString();
        icon = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.Item.Add(NUM, this);
        return true;
    }
}
