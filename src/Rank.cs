/*
 * Reads one rank record from a table stream and adds it to Table.Rank keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Rank : BReader
{
    public int Num;
    public int code_rank;
    public string RankName;
    public int Point;
    public byte RewardType;
    public int RewardCount;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();
        code_rank = br.ReadInt32();
        RankName = br.ReadString();
        Point = br.ReadInt32();
        // RewardType is one byte and RewardCount is four, so a row ends 5 bytes after Point.
        RewardType = br.ReadByte();
        RewardCount = br.ReadInt32();

        return true;
    }

    public override bool Regist()
    {
        Table.Rank.Add(NUM, this);
        return true;
    }
}
