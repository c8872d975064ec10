/*
 * Reads one record with Kor and Eng strings and adds it to Table.Multilingual keyed by Num.
 */
using UnityEngine;
using System.IO;

public class Multilingual : BReader
{
    public int Num;
    
    public string Kor;
    public string Eng;

    public override int NUM { get { return Num; } }

    public override bool Read(BinaryReader br)
    {
        if (!base.Read(br))
        {
            return false;
        }

        Num = br.ReadInt32();        
        Kor = br.ReadString();
        Eng = br.ReadString();

        return true;
    }

    public override bool Regist()
    {
        Table.Multilingual.Add(NUM, this);
        return true;
    }
}
namespace TagManager
{
	public class Table
	{
		public enum Multilingual
		{
			/// <summary>
			/// Kor is 0 and Eng is 1, the same order in which the two strings are read.
			/// </summary>
			Kor = 0,
			Eng,	
		}
	}
}
