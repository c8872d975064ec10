using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Tracks who was poked today. The list empties when the yyMMdd date moves past the stored date.
/// </summary>
public class CPoke
{
    List<System.Guid> m_listPoke = new List<System.Guid>();
    int m_iPokeDate = 0;

    public CPoke()
    {

    }
    /// <summary>
    /// Clears the list and returns true only if today is later than the given date. The same day or
    /// an earlier date leaves the list untouched and keeps the given date (the account file's).
    /// </summary>
    public bool ResetPoke(int poke)
    {
        int _date = int.Parse(DateTime.Now.ToString("yyMMdd"));
        m_iPokeDate = poke;
        if (_date <= poke) return false;

        m_listPoke.Clear();
        m_iPokeDate = _date;
        return true;
    }
    public bool ResetPoke()
    {
        return ResetPoke(m_iPokeDate);
    }
    /// <summary>
    /// Rolls the day over first, so the poke is kept under today's date.
    /// </summary>
    public void AddPoke(System.Guid userid)
    {
        ResetPoke();
        m_listPoke.Add(userid);
    }
    /// <summary>
    /// Rolls the day over first, so a poke from yesterday no longer counts.
    /// </summary>
    public bool CheckPoke(System.Guid userid)
    {
        ResetPoke();
        bool b = false;

        for(int i=0; i<m_listPoke.Count; i++)
        {
            if (!userid.Equals(m_listPoke[i])) continue;

            b = true;
            break;
        }
        return b;
    }
    public int iPokeDate { get { return m_iPokeDate; } }
    public List<Guid> listPoke { get { return m_listPoke; } }
}
