/*
 * Reads one gesture record from a table stream and adds it to Table.Gesture keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Gesture : BReader
{
    public int Num;
    public string atlas;
    public string image;
    public bool enable_sound;
    public string sound;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        atlas = br.ReadString();
        image = br.ReadString();
        // ReadBoolean consumes one byte, and the sound string after it is read even when this flag
        // is false.
        enable_sound = br.ReadBoolean();
        sound = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.Gesture.Add(NUM, this);
        return true;
    }
}
