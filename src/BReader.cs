/*
 * Base record type: Read checks a reader has bytes left, Regist stores the record, and NUM gives
 * its key.
 */
using UnityEngine;
using System.IO;

public class BReader
{
    public virtual bool Read(BinaryReader br)
    {
        if (br == null || br.BaseStream.Position >= br.BaseStream.Length)
        {
            return false;
        }

        return true;
    }

    public virtual bool Regist()
    {
        return true;
    }

    public virtual int NUM
    {
        get { return 0; }
    }
}
