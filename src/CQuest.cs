/*
 * A quest index paired with a progress count starting at zero.
 */
using UnityEngine;

public class CQuest
{
    public int m_iQuestIndex = 0;
    public int m_iCount = 0;

    public CQuest(int index)
    {
        m_iQuestIndex = index;
        m_iCount = 0;
    }
}
