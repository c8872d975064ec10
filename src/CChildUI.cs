/*
 * Base for child panels: the owning CUI is handed in through SetUI, and Escape returns whether the
 * panel handled the key, false by default.
 */
using UnityEngine;

public class CChildUI : MonoBehaviour
{
    protected CUI m_CUI;

    public virtual bool Escape()
    {
        return false;
    }

    public void SetUI(CUI ui)
    {
        this.m_CUI = ui;
    }

    public enum EChildID
    {
        none,
        profile,
        coordi,
        option,
        nickname,
        chatting,
        sticker,
        friendlist,
        playerlist,
        gestures,
        friendinfo,
        gamemenu,
        quest,
        cashshop,
        scratch,
        collection,
        news,
        marquee,
        toast,
        report,
        support
    }
}
