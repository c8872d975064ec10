/*
 * Shows news banners fetched over the web, plus a detail image for each banner. Start opens the
 * popup, binds its close controls to m_CUI's fn_ui_close, and starts loading banners one at a time
 * from index 1. Each loaded banner's button opens popup_news and loads the detail image for that
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CChildNewsUI : CChildUI
{
    /// <summary>
    /// The base address comes from the GAME_NEWS_URI environment variable when it is set, and from
    /// a built-in default otherwise.
    /// </summary>
    static readonly string path_uri = System.Environment.GetEnvironmentVariable("GAME_NEWS_URI") ?? "http://cdn.studio.example/GalaxxyFashionAttack/";

    private CVisualControl pVisualControl;

    public override bool Escape()
    {
        return false;
    }

    void OnDestroy()
    {
        
    }

    void Awake()
    {
       
    }

    // Use this for initialization
    void Start()
    {
        pVisualControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL) as CVisualControl;

        if (m_CUI.GetUI("child_news(Clone)") == null)
            pVisualControl.AddPopupUI("prefabs/main/", "child_news", CChildUI.EChildID.news, "Anchor");
        else
            m_CUI.SetPopupChildID("child_news(Clone)", CChildUI.EChildID.news);

        StartCoroutine(load_news_banner(1));

        m_CUI.EditButtonTrigger("news_back", m_CUI, "fn_ui_close", "child_news(Clone)");
        m_CUI.EditButtonTrigger("btn_close_news", m_CUI, "fn_ui_close", "child_news(Clone)");
    }

    /// <summary>
    /// Banners load in a chain: the next index is requested only after this one succeeds, up to
    /// index 5. A failed download stops the chain and leaves that banner's button unbound.
    /// </summary>
    IEnumerator load_news_banner(int index)
    {
        m_CUI.ActiveUI(m_CUI.SbString("loading_news", index), true);
        string banner = m_CUI.SbString(path_uri, "banner", index, ".png");
        using (WWW www = new WWW(banner))
        {
            yield return www;
            if (www.isDone && www.error == null)
            {
                m_CUI.EditUITexture(m_CUI.SbString("bg_news", index), www.texture);

                // The button is bound only after its image has loaded, so it passes this index to
                // fn_popup_news.
                m_CUI.EditButtonTrigger(m_CUI.SbString("btn_news", index), this, "fn_popup_news", index);
                if (index < 5)
                    StartCoroutine(load_news_banner(index + 1));
            }
            // The loading indicator is hidden whether or not the download worked.
            m_CUI.ActiveUI(m_CUI.SbString("loading_news", index), false);
        }
    }

    /// <summary>
    /// Fetches the detail image for one banner. On success the placeholder background is hidden and
    /// the image is shown.
    /// </summary>
    IEnumerator load_news_info(int index)
    {
        m_CUI.ActiveUI("news_info_loading", true);
        string news = m_CUI.SbString(path_uri, "news", index, ".png");
        using (WWW www = new WWW(news))
        {
            yield return www;
            if (www.isDone && www.error == null)
            {
                m_CUI.ActiveUI("news_info_bg", false);
                m_CUI.EditUITexture("news_info_image", www.texture);
            }
            m_CUI.ActiveUI("news_info_loading", false);
        }
    }

    void fn_popup_news(int index)
    {
        pVisualControl.AddPopupUI("prefabs/ui/", "popup_news", CChildUI.EChildID.none, "Anchor");
        StartCoroutine(load_news_info(index));

        m_CUI.EditButtonTrigger("news_info_back", m_CUI, "fn_ui_close", "popup_news(Clone)");
        m_CUI.EditButtonTrigger("btn_close_info", m_CUI, "fn_ui_close", "popup_news(Clone)");
    }
}
