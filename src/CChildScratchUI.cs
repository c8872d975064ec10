/*
 * Runs a paged scratch-card popup. Start builds one card per entry in pDataControl.listScratch,
 * wires its buttons and registers the network callback. The player pages between cards with
 * wrap-around, then spends a ticket (fn_event_scratch, fn_view_scratch, gachaProcess) or watches a
 * rewarded ad (fn_video, HandleShowResult, fn_free_close, gachaAds). A successful response reaches
 * ActiveScratchCard, which stores the result and raises ready; Update then waits for
 * ScratchCardManager.RenderQueue before EventScratchCard reveals the icons. fn_result_scratch
 * builds the result popup from that stored result, and fn_event_receive returns the card to its
 * idle state; index links all these steps to the current card.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine.Advertisements;

public class CChildScratchUI : CChildUI
{
    /// <summary>
    /// Set by ActiveScratchCard and cleared by Update just before EventScratchCard, so each result
    /// is revealed once.
    /// </summary>
    private bool ready = false;
    /// <summary>
    /// Zero-based group of the latest request, kept so a failed response can name it in the bug
    /// report.
    /// </summary>
    private byte select_group = 0;
    /// <summary>
    /// The latest successful server result. EventScratchCard reads r1 to r3, and fn_result_scratch
    /// reads rank.
    /// </summary>
    private RemoteClass.SCScratch info_scratch;
    private List<ScratchGroup> list_group = new List<ScratchGroup>();
    /// <summary>
    /// Items from the latest result. Their count drives the slot layout in fn_result_scratch.
    /// </summary>
    private List<RemoteClass.SCGacha> list_gacha = new List<RemoteClass.SCGacha>();

    private CVisualControl pVisualControl;
    private CTweenControl pTweenControl;
    private CUserControl pUserControl;
    private CDataControl pDataControl;
    private CSoundControl pSoundControl;
    private CLanguageControl pLangControl;
    private CTrackingControl pTrackControl;
    /// <summary>
    /// Replaced in Start by the loaded effect set. play_fx_oneshot looks sounds up by key here.
    /// </summary>
    private Dictionary<string, AudioSource> m_dicFx = new Dictionary<string, AudioSource>();

    /// <summary>
    /// One-based number of the card in view, matching the "_1", "_2" suffixes of the card UI names.
    /// Requests send index - 1.
    /// </summary>
    private byte index = 1;
    /// <summary>
    /// Overwritten in Start with the group count, cast to byte. It is the upper bound calc_index
    /// wraps at.
    /// </summary>
    private byte max_index = 4;
    /// <summary>
    /// Offscreen parking spots 560 units right (v2Next) and left (v2Priv) of the centred card.
    /// </summary>
    private Vector2 v2Next = new Vector2(560.0f, 0.0f);
    private Vector2 v2Priv = new Vector2(-560.0f, 0.0f);
    /// <summary>
    /// Scratch values set on each scroll to pick the slide direction.
    /// </summary>
    private Vector2 v2Temp1 = Vector2.zero;
    private Vector2 v2Temp2 = Vector2.zero;
    /// <summary>
    /// Offset applied to result_item_group when exactly two items came back.
    /// </summary>
    private Vector2 v2res = new Vector2(65.0f, 0.0f);

    public override bool Escape()
    {
        return false;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Runs before Start, so the ad service can begin loading before Start asks IsReady. The second
    /// Initialize argument turns on Unity Ads test mode.
    /// </summary>
    void Awake()
    {
        // Check that the platform is supported
        if (!Advertisement.isSupported)
        {
            return;
        }

        // Initialize the Ads service
        if (Advertisement.isInitialized)
        {
            return;
        }
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
    }

    void Start()
    {
        // Each control is fetched from the client singleton by its ID and cast to its concrete
        // type. The user control is looked up under CI_START_INIT.
        pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        pTweenControl = (CTweenControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TWEEN_CONTROL);
        pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        pSoundControl = (CSoundControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_SOUND_CONTROL);
        pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
        pTrackControl = (CTrackingControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TRACK_CONTROL);

        // Reuses a popup that already exists under this name; otherwise it loads the prefab.
        // Either way the popup ends up tagged as EChildID.scratch.
        if (m_CUI.GetUI("child_scratch(Clone)") == null)
        {
            pVisualControl.AddPopupUI("prefabs/main/", "child_scratch", EChildID.scratch, "Anchor");
        }
        else
        {
            m_CUI.SetPopupChildID("child_scratch(Clone)", EChildID.scratch);
        }

        // Assigned rather than added, so this replaces any earlier handler. A result of 1 is the
        // only value treated as success.
        CSingletonMono<CNetwork>.Instance.onResponseGachaResult = (int result, RemoteClass.SCScratch scratch, RemoteClass.UserAssets assets, List<RemoteClass.SCGacha> gacha) =>
        {
            // Closes the loading popup raised before the request, on both branches.
            // ActiveScratchCard raises it again on success, until the reveal.
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(m_CUI);

            if (result != 1)
            {
                // The error text records the group and server result for the bug report. The
                // player only sees the message with text ID 10151.
                string error = m_CUI.SbString("event : request_gacha_item,", "group : ", select_group, ", result : ", result);
                CSingletonMono<CNetwork>.Instance.RequestBugReport(pUserControl.UserID, 0, error);
                PopupMessage(pLangControl.GetText(10151));
                return;
            }

            ActiveScratchCard(scratch, assets, gacha);
        };

        m_dicFx = pSoundControl.loadAudioSource("scratch_effect_fx");

        m_CUI.ActiveUI("scratch_block", false, true);
        m_CUI.EditUILabelText("txt_ticket", CDefine.InsertComma((int)pUserControl.GetTicket()));
        m_CUI.EditButtonTrigger("btn_scratch_close", m_CUI, "fn_ui_close", "child_scratch(Clone)");
        m_CUI.EditButtonTrigger("scratch_back", m_CUI, "fn_ui_close", "child_scratch(Clone)");
        m_CUI.EditButtonTrigger("btn_prev", this, "fn_scroll_scratch", -1);
        m_CUI.EditButtonTrigger("btn_next", this, "fn_scroll_scratch", 1);
        m_CUI.EditButtonTrigger("btn_ticket", this, "fn_open_shop");

        // Holds a reference to the data control's list, not a copy. Prev/next stay hidden unless
        // there are at least two cards.
        list_group = pDataControl.listScratch;
        max_index = (byte)list_group.Count;
        m_CUI.ActiveUI("btn_prev", (max_index > 1), true);
        m_CUI.ActiveUI("btn_next", (max_index > 1), true);

        string idx = string.Empty;
        // One-based loop so the suffixes match index. For i = 2, idx is "_2", and
        // "element_scratch(Clone)_2" is parked at v2Next. Only card 1 starts centred. Each card's
        // result group stays hidden until a reveal. Every btn_scratch shares one handler, which
        // relies on index to know the card.
        for (int i = 1; i <= list_group.Count; ++i)
        {
            idx = m_CUI.SbString("_", i);
            pVisualControl.AddDynamicUI("prefabs/main/", "element_scratch", idx, "child_scratch_panel");
            m_CUI.EditUISprite(m_CUI.SbString("pattern_scratch", idx), list_group[i - 1].sprite);

            if (i == 1) m_CUI.SetLocalPosition(m_CUI.SbString("element_scratch(Clone)", idx), Vector2.zero);
            else m_CUI.SetLocalPosition(m_CUI.SbString("element_scratch(Clone)", idx), v2Next);

            m_CUI.ActiveUI(m_CUI.SbString("group_scratch", idx), false, true);
            m_CUI.EditButtonTrigger(m_CUI.SbString("btn_scratch", idx), this, "fn_event_scratch");
        }

        // The ad button shows only when a rewarded video is ready and the user's ad cooldown check
        // passes. Otherwise it is hidden.
        bool ads = Advertisement.IsReady("rewardedVideo");
        bool time = pUserControl.CheckAdsTime();

        if (ads && time)
        {
            m_CUI.ActiveUI("btn_ads", true, true);
            m_CUI.EditButtonTrigger("btn_ads", this, "fn_video");
        }
        else
        {
            m_CUI.ActiveUI("btn_ads", false, true);
        }

        pTweenControl.load_tween("child_scratch_group", true, true);
        pTrackControl.track_event("Scratch");
    }

    void Update()
    {
        // Waits for three things: a pending result, a live ScratchCardManager, and its RenderQueue
        // flag. Only then does the reveal run.
        if (!ready) return;
        if (CSingletonMono<ScratchCardManager>.Instance == null) return;
        if (!CSingletonMono<ScratchCardManager>.Instance.RenderQueue) return;

        // Cleared before the reveal so later frames don't repeat it.
        ready = false;

        EventScratchCard();
    }

    /// <summary>
    /// Shared one-button message popup. Both the OK button and the background close it.
    /// </summary>
    private void PopupMessage(string message)
    {
        pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", EChildID.none, "Anchor");
        m_CUI.EditUILabelText("txt_ok_base", message);
        m_CUI.EditButtonTrigger("btn_ok_base_ok", m_CUI, "fn_ui_close", "p_ok_base(Clone)");
        m_CUI.EditButtonTrigger("ok_base_bg", m_CUI, "fn_ui_close", "p_ok_base(Clone)");
    }

    private void fn_video()
    {
        // The loading popup is shown and the ad button hidden before Show, so the ad can't be
        // started twice. The outcome arrives in HandleShowResult.
        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);
        m_CUI.ActiveUI("btn_ads", false, true);

        ShowOptions option = new ShowOptions();
        option.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", option);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Failed)
        {
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(m_CUI);
            return;
        }

        // Only a Failed result ends here, closing the loading popup fn_video raised (the free
        // scratch's result closes it otherwise). Any other result starts the ad cooldown, saves the
        // account, and offers the free scratch.
        pUserControl.UpdateAdsTime();
        CSingleton<CFileControl>.Instance.SaveAccount();

        // The OK button and the background both route to fn_free_close. Either way of dismissing
        // this popup requests the free scratch.
        pVisualControl.AddPopupUI("prefabs/ui/", "popup_free_scratch", EChildID.none, "Anchor");
        m_CUI.EditButtonTrigger("btn_no_base_ok", this, "fn_free_close");
        m_CUI.EditButtonTrigger("ok_base_bg", this, "fn_free_close");
    }

    /// <summary>
    /// Requests the ad-funded scratch for the card in view. For example, index 3 sends group 2. No
    /// ticket check is made on this path.
    /// </summary>
    private void fn_free_close()
    {
        m_CUI.RemovePopupUI("popup_free_scratch(Clone)", true);

        byte idx = (byte)(index - 1);
        select_group = idx;
        CSingletonMono<CNetwork>.Instance.gachaAds(idx);
    }

    /// <summary>
    /// Slides the current card out and the next one in over 0.2 seconds each. Example: with index
    /// 4, max_index 4 and next = 1, calc_index gives 1. Card 4 moves from centre to +560, and card
    /// 1 moves from -560 to centre. index is updated last because the first tween still needs the
    /// old card's name.
    /// </summary>
    private void fn_scroll_scratch(int next)
    {
        byte next_idx = calc_index(next);

        if (next > 0)
        {
            v2Temp1 = v2Next;
            v2Temp2 = v2Priv;
        }
        else
        {
            v2Temp1 = v2Priv;
            v2Temp2 = v2Next;
        }

        pTweenControl.position_tween("child_scratch_group", Vector2.zero, v2Temp1, 0.2f, m_CUI.SbString("element_scratch(Clone)_", index));
        pTweenControl.position_tween("child_scratch_group", v2Temp2, Vector2.zero, 0.2f, m_CUI.SbString("element_scratch(Clone)_", next_idx));

        index = next_idx;
    }

    /// <summary>
    /// Blocks the request locally when the ticket count is below 1 (text 10157). Otherwise it opens
    /// a confirm popup whose OK goes to fn_view_scratch and whose No or background just closes.
    /// </summary>
    private void fn_event_scratch()
    {
        if (pUserControl.GetTicket() < 1)
        {
            PopupMessage(pLangControl.GetText(10157));
            return;
        }

        pVisualControl.AddPopupUI("prefabs/ui/", "popup_use_scratch", EChildID.none, "Anchor");
        m_CUI.EditUILabelText("txt_no_base", 10139);
        m_CUI.EditButtonTrigger("btn_no_base_ok", this, "fn_view_scratch");
        m_CUI.EditButtonTrigger("btn_no_base_no", m_CUI, "fn_ui_close", "popup_use_scratch(Clone)");
        m_CUI.EditButtonTrigger("no_base_bg", m_CUI, "fn_ui_close", "popup_use_scratch(Clone)");
    }

    /// <summary>
    /// The loading popup stays up until the network callback closes it. The ticket label is only
    /// refreshed from the server's assets in ActiveScratchCard.
    /// </summary>
    private void fn_view_scratch()
    {
        m_CUI.RemovePopupUI("popup_use_scratch(Clone)", true);
        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);

        byte idx = (byte)(index - 1);
        select_group = idx;
        CSingletonMono<CNetwork>.Instance.gachaProcess(idx);
    }

    /// <summary>
    /// Raises the loading popup again; EventScratchCard closes it once the card has rendered. Items
    /// not already owned and present in Table.Item are added to the inventory, and unknown indices
    /// are skipped. Paging is disabled and the scratch button hidden, so the card can't change
    /// mid-scratch. The scratch_card prefab goes under the current card's gacha group. Setting
    /// ready last hands control to Update.
    /// </summary>
    void ActiveScratchCard(RemoteClass.SCScratch scratch, RemoteClass.UserAssets assets, List<RemoteClass.SCGacha> gacha)
    {
        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);

        info_scratch = scratch;
        list_gacha = gacha;

        pUserControl.UpdateAsset(assets);
        //save items
        for (int i = 0; i < gacha.Count; ++i)
        {
            if (gacha[i].have) continue;
            if (!Table.Item.ContainsKey(gacha[i].itemindex)) continue;
            Item itemdata = Table.Item[gacha[i].itemindex];
            pUserControl.AddInvenItem(itemdata.Num, itemdata.parts_menu, itemdata.sub_part);
        }

        m_CUI.EditUILabelText("txt_ticket", CDefine.InsertComma((int)pUserControl.GetTicket()));
        m_CUI.SetUIButtonEnabled("btn_next", false, true);
        m_CUI.SetUIButtonEnabled("btn_prev", false, true);

        m_CUI.ActiveUI(m_CUI.SbString("bg_cover_", index), true, true);
        m_CUI.ActiveUI(m_CUI.SbString("btn_scratch_", index), false, true);
        pVisualControl.AddLocalUI("prefabs/main/", "scratch_card", string.Empty, m_CUI.SbString("group_gacha_", index));

        ready = true;
    }

    private void EventScratchCard()
    {
        // Each icon name combines the slot number and the card index with the server's symbol. For
        // example, on card 2 with r1 = 5, "img_result_item1_2" gets "scratch_icon_5".
        m_CUI.EditUISprite(m_CUI.SbString("img_result_item", 1, "_", index), m_CUI.SbString("scratch_icon_", info_scratch.r1));
        m_CUI.EditUISprite(m_CUI.SbString("img_result_item", 2, "_", index), m_CUI.SbString("scratch_icon_", info_scratch.r2));
        m_CUI.EditUISprite(m_CUI.SbString("img_result_item", 3, "_", index), m_CUI.SbString("scratch_icon_", info_scratch.r3));

        m_CUI.ActiveUI(m_CUI.SbString("group_scratch_", index), true, true);
        m_CUI.ActiveUI(m_CUI.SbString("bg_cover_", index), false, true);

        CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(m_CUI);
    }

    /// <summary>
    /// Undoes ActiveScratchCard and the reveal. It removes the scratch card and result popup,
    /// re-enables paging, and restores the scratch button and cover with the result group hidden
    /// again.
    /// </summary>
    private void fn_event_receive()
    {
        m_CUI.RemoveDynamicUI("scratch_card(Clone)", true);
        m_CUI.RemovePopupUI("popup_scratch_result(Clone)", true);

        m_CUI.SetUIButtonEnabled("btn_next", true, true);
        m_CUI.SetUIButtonEnabled("btn_prev", true, true);

        m_CUI.ActiveUI(m_CUI.SbString("btn_scratch_", index), true, true);
        m_CUI.ActiveUI(m_CUI.SbString("bg_cover_", index), true, true);
        m_CUI.ActiveUI(m_CUI.SbString("group_scratch_", index), false, true);
    }

    /// <summary>
    /// Opens the cash shop as a child UI, where tickets can be bought.
    /// </summary>
    private void fn_open_shop()
    {
        m_CUI.AddChildUI(EChildID.cashshop);
    }

    /// <summary>
    /// Builds the result popup from a rank passed in rather than from info_scratch. Ranks 1 and 2
    /// show gold, 3 shows one item, and 4 to 6 play three item sounds. Any other rank gets only the
    /// popup, its tween and its sound.
    /// </summary>
    private void fn_result_test(int rank)
    {
        pVisualControl.AddPopupUI("prefabs/main/", "popup_scratch_result", EChildID.none, "Anchor");
        m_CUI.EditButtonTrigger("btn_result_group", this, "fn_event_receive");

        StartCoroutine(play_fx_oneshot(0.0f, "fx_scratch_popup"));

        Component tween = m_CUI.GetUI("scratch_result_tween");
        if (tween == null) return;

        TweenScale[] tween_list = tween.GetComponents<TweenScale>();
        for (int i = 0; i < tween_list.Length; ++i) tween_list[i].StopAllCoroutines();
        // Plays the second TweenScale only when exactly two exist and rank is above 1. Otherwise
        // the first plays, if any. For example, rank 1 with two tweens plays the first.
        if (tween_list.Length == 2 && rank > 1)
        {
            tween_list[1].ResetToBeginning();
            tween_list[1].PlayForward();
        }
        else if (tween_list.Length > 0)
        {
            tween_list[0].ResetToBeginning();
            tween_list[0].PlayForward();
        }

        // For the jackpot, the background tap is hooked only after 2 seconds via Invoke, so the
        // popup can't be dismissed at once. Other ranks hook it immediately.
        if (rank == 1)
        {
            Invoke("trigger_result_btn", 2.0f);
            StartCoroutine(play_fx_oneshot(0.0f, "fx_jackpot"));
        }
        else trigger_result_btn();

        switch (rank)
        {
            case 1:
                m_CUI.ActiveUI("result_item_group", false, true);
                m_CUI.ActiveUI("result_gold_group", true, true);
                StartCoroutine(play_fx_oneshot(1.0f, "fx_reveal_gold"));
                m_CUI.EditUISprite("img_gold_star", "reward_10000");
                m_CUI.EditUISprite("scratch_result_rank", "place_1");
                m_CUI.EditUISprite("scratch_result_txt", "scratch_cong");
                pVisualControl.AddDynamicUI("prefabs/main/", "effect_result_1", string.Empty, "scratch_result_group");
                break;
            case 2:
                m_CUI.ActiveUI("result_item_group", false, true);
                m_CUI.ActiveUI("result_gold_group", true, true);
                StartCoroutine(play_fx_oneshot(1.0f, "fx_reveal_gold"));
                m_CUI.EditUISprite("img_gold_star", "reward_5000");
                m_CUI.EditUISprite("scratch_result_rank", "place_2");
                m_CUI.EditUISprite("scratch_result_txt", "scratch_cong");
                pVisualControl.AddDynamicUI("prefabs/main/", "effect_result_2", string.Empty, "scratch_result_group");
                break;
            case 3:
                m_CUI.ActiveUI("result_item_group", true, true);
                m_CUI.ActiveUI("result_gold_group", false, true);
                StartCoroutine(play_fx_oneshot(0.4f, "fx_reveal_item"));
                m_CUI.EditUISprite("scratch_result_rank", "place_3");
                m_CUI.EditUISprite("scratch_result_txt", "scratch_won");
                pVisualControl.AddDynamicUI("prefabs/main/", "effect_result_3", string.Empty, "scratch_result_group");
                break;
            case 4:
            case 5:
            case 6:
                m_CUI.ActiveUI("result_item_group", true, true);
                m_CUI.ActiveUI("result_gold_group", false, true);
                StartCoroutine(play_fx_oneshot(0.4f, "fx_reveal_item"));
                StartCoroutine(play_fx_oneshot(0.6f, "fx_reveal_item"));
                StartCoroutine(play_fx_oneshot(0.8f, "fx_reveal_item"));
                m_CUI.EditUISprite("scratch_result_rank", "place_4");
                m_CUI.EditUISprite("scratch_result_txt", "scratch_won");
                break;
        }
    }

    public void fn_result_scratch()
    {
        pVisualControl.AddPopupUI("prefabs/main/", "popup_scratch_result", EChildID.none, "Anchor");
        // The rank sprite name comes straight from the rank, e.g. rank 3 gives "place_3".
        m_CUI.EditUISprite("scratch_result_rank", m_CUI.SbString("place_", info_scratch.rank));

        Component tween = m_CUI.GetUI("scratch_result_tween");
        if (tween == null) return;

        TweenScale[] tween_list = tween.GetComponents<TweenScale>();
        for (int i = 0; i < tween_list.Length; ++i) tween_list[i].StopAllCoroutines();
        if (tween_list.Length == 2 && info_scratch.rank > 1)
        {
            tween_list[1].ResetToBeginning();
            tween_list[1].PlayForward();
        }
        else if (tween_list.Length > 0)
        {
            tween_list[0].ResetToBeginning();
            tween_list[0].PlayForward();
        }

        StartCoroutine(play_fx_oneshot(0.0f, "fx_scratch_popup"));

        if (info_scratch.rank == 1) Invoke("trigger_result_btn", 2.0f);
        else trigger_result_btn();

        // Ranks 1 and 2 show the gold group. Rank 1 gets reward_10000 plus the jackpot sound at
        // 0.8 s, rank 2 gets reward_5000, and each loads effect_result_ with its rank.
        if (info_scratch.rank < 3)
        {
            m_CUI.ActiveUI("result_item_group", false, true);
            m_CUI.ActiveUI("result_gold_group", true, true);
            m_CUI.EditUISprite("scratch_result_txt", "scratch_cong");
            StartCoroutine(play_fx_oneshot(1.0f, "fx_reveal_gold"));
            if (info_scratch.rank == 1)
            {
                m_CUI.EditUISprite("img_gold_star", "reward_10000");
                StartCoroutine(play_fx_oneshot(0.8f, "fx_jackpot"));
            }
            else
            {
                m_CUI.EditUISprite("img_gold_star", "reward_5000");
            }
            pVisualControl.AddDynamicUI("prefabs/main/", m_CUI.SbString("effect_result_", info_scratch.rank), string.Empty, "scratch_result_group");
        }
        else
        {
            m_CUI.ActiveUI("result_item_group", true, true);
            m_CUI.ActiveUI("result_gold_group", false, true);
            m_CUI.EditUISprite("scratch_result_txt", "scratch_won");

            // With two items the group shifts 65 units right; any other count keeps it at the
            // origin.
            if (list_gacha.Count == 2) m_CUI.SetLocalPosition("result_item_group", v2res);
            else m_CUI.SetLocalPosition("result_item_group", Vector2.zero);

            if (info_scratch.rank == 3) pVisualControl.AddDynamicUI("prefabs/main/", m_CUI.SbString("effect_result_", info_scratch.rank), string.Empty, "scratch_result_group");

            // Three fixed slots. Slot i shows only when list_gacha has more than i entries, and
            // its reveal sound is staggered: 0.4, 0.6, 0.8 s. For example, with two items slots 1
            // and 2 show and slot 3 is hidden.
            for (int i = 0; i < 3; ++i)
            {
                int rank = i + 1;
                if (list_gacha.Count > i)
                {
                    m_CUI.ActiveUI(m_CUI.SbString("group_item", rank), true, true);
                    StartCoroutine(play_fx_oneshot(0.4f + 0.2f * i, "fx_reveal_item"));

                    Item itemdata = pDataControl.GetItem(list_gacha[i].itemindex);
                    //Common Setting
                    UIAtlas icon_atlas = CAssetControl.LoadAtlas(itemdata.icon_atlas);
                    m_CUI.EditUISpriteAtlas(m_CUI.SbString("img_item_icon", rank), icon_atlas);
                    m_CUI.EditUISprite(m_CUI.SbString("img_item_icon", rank), itemdata.icon);
                    m_CUI.EditUILabelText(m_CUI.SbString("txt_item_name", rank), itemdata.code_name);

                    // The colour badge appears only when the item belongs to a group.
                    ItemGroup group = pDataControl.GetGroupBySub(itemdata.Num);
                    if (group == null) m_CUI.ActiveUI(m_CUI.SbString("group_color", rank), false, true);
                    else
                    {
                        m_CUI.ActiveUI(m_CUI.SbString("group_color", rank), true, true);
                        m_CUI.EditUISprite(m_CUI.SbString("color_item_icon", rank), group.sprite);
                    }

                    // A rarity of 0 gets a black name; any other rarity gets white.
                    if (itemdata.rare == 0) m_CUI.SetColor(m_CUI.SbString("txt_item_name", rank), Color.black);
                    else m_CUI.SetColor(m_CUI.SbString("txt_item_name", rank), Color.white);

                    // The frame sprite comes from the rarity's English text, spaces removed and
                    // lower-cased. For example, "Super Rare" gives "scratch_frame_superrare".
                    int rare = pDataControl.GetCollectRare(itemdata.rare);
                    string text = pLangControl.GetText(rare, E_LANG.LANG_ENG);
                    text = text.Replace(" ", string.Empty);
                    m_CUI.EditUISprite(m_CUI.SbString("bg_item_icon", rank), m_CUI.SbString("scratch_frame_", text.ToLower()));

                    // Items already owned show their price in the powder label. These are the same
                    // entries ActiveScratchCard skipped when adding inventory.
                    if (list_gacha[i].have)
                    {
                        m_CUI.ActiveUI(m_CUI.SbString("group_have", rank), true, true);
                        m_CUI.EditUILabelText(m_CUI.SbString("txt_item_powder", rank), CDefine.InsertComma((int)list_gacha[i].price));
                    }
                    else
                    {
                        m_CUI.ActiveUI(m_CUI.SbString("group_have", rank), false, true);
                    }
                }
                else
                {
                    m_CUI.ActiveUI(m_CUI.SbString("group_item", rank), false, true);
                }
            }
        }
    }

    /// <summary>
    /// Also reached through Invoke by name, so renaming it breaks the jackpot's delayed hook.
    /// </summary>
    private void trigger_result_btn() { m_CUI.EditButtonTrigger("scratch_result_bg", this, "fn_event_receive"); }

    /// <summary>
    /// Waits fdelay seconds, then plays the named effect. A name missing from m_dicFx plays
    /// nothing.
    /// </summary>
    private System.Collections.IEnumerator play_fx_oneshot(float fdelay, string name)
    {
        yield return new WaitForSeconds(fdelay);
        if (!m_dicFx.ContainsKey(name)) yield break;
        pSoundControl.PlayOneShot(m_dicFx[name]);
    }

    /// <summary>
    /// Wraps in both directions. Example: index 1 with next -1 gives 0, which becomes max_index.
    /// Index max_index with next +1 exceeds it and becomes 1.
    /// </summary>
    private byte calc_index(int next)
    {
        byte next_idx = (byte)(index + next);

        if (next_idx < 1) next_idx = max_index;
        if (next_idx > max_index) next_idx = 1;

        return next_idx;
    }
}
