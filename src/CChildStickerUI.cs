/*
 * Runs the dress room's sticker panel. Start registers or creates the popup and builds one page of
 * sticker buttons for each key of dicSticker. It also wires the page arrows, stores the drag-drop
 * container and its collider, disables both and hides the panel until UpdateModeSetting(true)
 * shows it. A sticker button toggles that sticker. If the game control already holds it for the
 * user, RemoveSticker takes it off. Otherwise AddSticker places a sprite at the table position and
 * records it through EndDropSticker. The drag flags, page index and container are static, so every
 * instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CChildStickerUI : CChildUI
{
    private CVisualControl pVisualControl;

    private CDataControl pDataControl;

    private CTweenControl pTweenControl;

    private CGameControl pGameControl;

    private CUserControl pUserControl;

    /// <summary>
    /// Page order follows the key order of dicSticker; select_index indexes into this list.
    /// </summary>
    private List<int> listSticker = new List<int>();

    private Vector2 from_pos = Vector2.zero;

    private Vector2 to_pos = Vector2.zero;

    private Vector2 sticker_pos = Vector2.zero;

    /// <summary>
    /// Static, so a newly created panel keeps the last page index; Start does not reset it.
    /// </summary>
    private static int select_index = 0;

    /// <summary>
    /// The sticker_menu tween moves between this hidden offset and menu_up, the shown one.
    /// </summary>
    private static readonly Vector2 menu_pos = new Vector2(0f, -170f);

    private static readonly Vector2 menu_up = new Vector2(0f, 14f);

    /// <summary>
    /// A page that scrolls in is first placed 530 units to one side, then slides 530 back to the
    /// centre.
    /// </summary>
    private static readonly Vector2 prev_pos = new Vector2(-530f, 0f);

    private static readonly Vector2 next_pos = new Vector2(530f, 0f);

    /// <summary>
    /// The last drag state passed to the trash tween, so OnEnableTrash only tweens when the state
    /// changes.
    /// </summary>
    private static bool bDragActive;

    private static readonly Vector2 trash_top = new Vector2(0f, 28f);

    private static readonly Vector2 trash_down = new Vector2(0f, -28f);

    /// <summary>
    /// Stays true from drag start until a drag end that follows a reported drop; while true, slide
    /// input is ignored.
    /// </summary>
    private static bool bDragItem;

    private static bool bDropItem;

    private static UIDragDropContainer container;

    /// <summary>
    /// After Start it holds the container's BoxCollider, and UpdateModeSetting casts it back to
    /// BoxCollider, so that method relies on Start having found the collider.
    /// </summary>
    private static object obj_coll = new object();

    public override bool Escape()
    {
        // Not consuming Escape lets CCoordiUI.EscProcess try the next child or go back to the main
        // scene.
        return false;
    }

    private void OnDestroy()
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
        this.pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        this.pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        this.pTweenControl = (CTweenControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TWEEN_CONTROL);
        this.pGameControl = (CGameControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL);
        // The user control is registered under CI_START_INIT and is cast to CUserControl here.
        this.pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        // Reuses a panel clone that is already in the scene; otherwise it loads the prefab under
        // Anchor_Top.
        if (this.m_CUI.GetUI("child_sticker(Clone)") != null)
        {
            this.m_CUI.SetPopupChildID("child_sticker(Clone)", CChildUI.EChildID.sticker);
        }
        else
        {
            this.pVisualControl.AddPopupUI("prefabs/sticker/", "child_sticker", CChildUI.EChildID.sticker, "Anchor_Top");
        }
        this.OnLoadSticker();
        this.pTweenControl.load_tween("trash_group", false, false);
        this.pTweenControl.load_tween("sticker_menu", true, false);
        // The prev button passes +1 and next passes -1 to fn_select_scroll, so prev moves
        // select_index forward with wrap-around.
        this.m_CUI.EditButtonTrigger("btn_sticker_prev", this, "fn_select_scroll", new object[] { 1 });
        this.m_CUI.EditButtonTrigger("btn_sticker_next", this, "fn_select_scroll", new object[] { -1 });
        Component component = this.m_CUI.GetUI("trans_container");
        // Without the container object, Start stops here, so the collider and container stay
        // enabled and the panel is not hidden.
        if (component == null)
        {
            return;
        }
        CChildStickerUI.container = component.transform.GetComponent<UIDragDropContainer>();
        BoxCollider component2 = component.transform.GetComponent<BoxCollider>();
        if (CChildStickerUI.container == null || component2 == null)
        {
            return;
        }
        // Both are disabled so the panel takes no drops until sticker mode turns them on, and the
        // panel starts hidden.
        CChildStickerUI.obj_coll = component2;
        component2.enabled = false;
        CChildStickerUI.container.enabled = false;
        this.m_CUI.ActiveUI("child_sticker(Clone)", false, false);
    }

    private void OnLoadSticker()
    {
        this.listSticker.Clear();
        // Each key becomes one page; its position in this list is the page index.
        this.listSticker = this.pDataControl.dicSticker.Keys.ToList<int>();
        for (int i = 0; i < this.listSticker.Count; i++)
        {
            int num = this.listSticker[i];
            // The prefab path is built from the key; for key 3 it is
            // "prefabs/sticker/sticker_item_3".
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(CAssetControl.Load<GameObject>(this.m_CUI.SbString(new object[]
                {
                    "prefabs/sticker/sticker_item_", 
                    this.listSticker[i]
                })));
            // A page whose prefab fails to instantiate is skipped, but its key stays in
            // listSticker, so scrolling can still select that index.
            if (!(gameObject == null))
            {
                gameObject.name = this.m_CUI.SbString(new object[] { "sticker_item_", num });
                this.m_CUI.AddDynamicUI(gameObject.transform, "sticker_items", string.Empty);
                for (int j = 0; j < this.pDataControl.dicSticker[num].Count; j++)
                {
                    // Each sticker's button is found by its sprite name and calls
                    // fn_select_sticker with that Sticker entry.
                    this.m_CUI.EditButtonTrigger(this.pDataControl.dicSticker[num][j].sprite_sticker, this, "fn_select_sticker", new object[] { this.pDataControl.dicSticker[num][j] });
                }
                // Only page 0 starts visible.
                this.m_CUI.ActiveUI(gameObject.name, i == 0, true);
            }
        }
    }

    /// <summary>
    /// Moves select_index by num with wrap-around, slides the new page in and the old one out by
    /// the same 530 offset, then DisableSticker sets visibility. listSticker must have at least one
    /// entry, since the method indexes it directly.
    /// </summary>
    private void fn_select_scroll(int num)
    {
        int loc_index = CChildStickerUI.select_index;
        CChildStickerUI.select_index = CChildStickerUI.calc_item(CChildStickerUI.select_index, num, this.listSticker.Count);
        string text = this.m_CUI.SbString(new object[]
            {
                "sticker_item_", 
                this.listSticker[CChildStickerUI.select_index]
            });
        string text2 = this.m_CUI.SbString(new object[]
            {
                "sticker_item_", 
                this.listSticker[loc_index]
            });
        if (!this.m_CUI.GetActiveUI(text))
        {
            this.m_CUI.ActiveUI(text, true, true);
        }
        int num2 = 0;
        // Going back, num -1, the new page starts at x -530 and moves +530 to 0; going forward, it
        // starts at +530 and moves -530. The old page moves by the same amount from where it
        // stands.
        if (num < 0)
        {
            num2 = 530;
            this.m_CUI.SetLocalPosition(text, CChildStickerUI.prev_pos, null);
        }
        else
        {
            num2 = -530;
            this.m_CUI.SetLocalPosition(text, CChildStickerUI.next_pos, null);
        }
        // The position is read back after it is set, so from_pos is the start slot just assigned.
        this.from_pos = this.m_CUI.GetLocalPosition(text);
        this.to_pos = this.from_pos;
        this.to_pos.x = this.to_pos.x + (float)num2;
        this.pTweenControl.position_tween("sticker_menu", this.from_pos, this.to_pos, 0.2f, text, -1f);
        this.from_pos = this.m_CUI.GetLocalPosition(text2);
        this.to_pos = this.from_pos;
        this.to_pos.x = this.to_pos.x + (float)num2;
        // The outgoing page tweens in 0.1s, half the 0.2s of the incoming one.
        this.pTweenControl.position_tween("sticker_menu", this.from_pos, this.to_pos, 0.1f, text2, -1f);
        this.DisableSticker();
    }

    private void fn_select_sticker(Sticker sticker)
    {
        // A sticker already recorded for the user is removed; otherwise it is placed at the
        // table's default position_x and position_y.
        bool flag = this.pGameControl.CheckSticker(this.pUserControl.UserID, sticker.Num);
        if (flag)
        {
            this.RemoveSticker(sticker.Num);
        }
        else
        {
            this.sticker_pos.x = (float)sticker.position_x;
            this.sticker_pos.y = (float)sticker.position_y;
            this.AddSticker(sticker, this.sticker_pos);
        }
    }

    /// <summary>
    /// Activates only the selected page, then deactivates the buttons of stickers the user has
    /// already placed.
    /// </summary>
    private void DisableSticker()
    {
        for (int i = 0; i < this.listSticker.Count; i++)
        {
            this.m_CUI.ActiveUI(this.m_CUI.SbString(new object[]
                {
                    "sticker_item_", 
                    this.listSticker[i]
                }), CChildStickerUI.select_index == i, true);
        }
        Dictionary<int, int_vector2> dictionary = this.pGameControl.UserSticker(this.pUserControl.UserID);
        // With no placed stickers recorded for the user, only page visibility is updated.
        if (dictionary == null)
        {
            return;
        }
        List<int> list = dictionary.Keys.ToList<int>();
        for (int j = 0; j < list.Count; j++)
        {
            // Placed indices missing from Table.Sticker are passed over.
            if (Table.Sticker.ContainsKey(list[j]))
            {
                this.m_CUI.ActiveUI(Table.Sticker[list[j]].sprite_sticker, false, true);
            }
        }
    }

    /// <summary>
    /// Creates a sprite from the sticker_empty prefab and sizes it and its collider to the
    /// sticker's display size. It names the sprite sticker_empty_&lt;Num&gt;, parents it under
    /// trans_child and records it. A missing EDragDropItem, UISprite or BoxCollider stops the
    /// method before anything is recorded.
    /// </summary>
    private void AddSticker(Sticker sample, Vector2 pos)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(CAssetControl.Load<GameObject>("prefabs/sticker/sticker_empty"));
        if (gameObject == null)
        {
            return;
        }
        EDragDropItem component = gameObject.GetComponent<EDragDropItem>();
        if (component == null)
        {
            return;
        }
        UISprite component2 = gameObject.GetComponent<UISprite>();
        if (component2 == null)
        {
            return;
        }
        component2.spriteName = sample.sprite_sticker;
        component2.SetDimensions(sample.display_x, sample.display_y);
        BoxCollider component3 = gameObject.GetComponent<BoxCollider>();
        if (component3 == null)
        {
            return;
        }
        component3.size = new Vector2((float)sample.display_x, (float)sample.display_y);
        // RemoveSticker finds placed stickers by this index.
        component.StickerIndex = sample.Num;
        gameObject.name = this.m_CUI.SbString(new object[]
            {
                "sticker_empty_", 
                sample.Num
            });
        this.m_CUI.AddDynamicUI(gameObject.transform, "trans_child", string.Empty);
        this.m_CUI.SetLocalPosition(gameObject.name, pos, null);
        // The instance id and the item index are both the sticker number, so one placed copy per
        // sticker is tracked.
        this.EndDropSticker(sample.Num, sample.Num, pos);
    }

    /// <summary>
    /// Steps one place with wrap-around. With count 4, tar 3 and num +1 give 0, and tar 0 and num
    /// -1 give 3. It is called with num of +1 or -1.
    /// </summary>
    private static int calc_item(int tar, int num, int count)
    {
        int num2 = tar + num;
        if (num2 >= count)
        {
            num2 = 0;
        }
        else if (num2 < 0)
        {
            num2 = count - 1;
        }
        return num2;
    }

    /// <summary>
    /// Called by name 0.25s after leaving sticker mode, so the panel hides after the menu tween has
    /// started downwards.
    /// </summary>
    private void ActiveSticker()
    {
        this.m_CUI.ActiveUI("child_sticker(Clone)", false, false);
    }

    /// <summary>
    /// Drag start sets bDragItem. Drag end clears it only if UpdateItemDrop ran first; otherwise
    /// bDragItem stays true and slide input stays blocked. The trash tween follows drag in both
    /// cases.
    /// </summary>
    public void UpdateItemDrag(bool drag)
    {
        if (drag)
        {
            CChildStickerUI.bDragItem = true;
        }
        else if (!drag && CChildStickerUI.bDropItem)
        {
            CChildStickerUI.bDragItem = false;
            CChildStickerUI.bDropItem = false;
        }
        this.OnEnableTrash(drag);
    }

    public void UpdateItemDrop()
    {
        CChildStickerUI.bDropItem = true;
    }

    /// <summary>
    /// In multiplay the placement is sent over the network before it is recorded locally; the local
    /// record happens in both modes.
    /// </summary>
    public void EndDropSticker(int instanceid, int itemindex, Vector2 v2pos)
    {
        if (this.pGameControl.bMultiplay)
        {
            CSingletonMono<CNetwork>.Instance.addSticker(instanceid, itemindex, v2pos.x, v2pos.y);
        }
        this.pGameControl.AddSticker(this.pUserControl.UserID, instanceid, itemindex, v2pos);
    }

    public void OnEnableTrash(bool drag)
    {
        // Repeated calls with the same state do nothing, so the trash slides only once per change.
        if (CChildStickerUI.bDragActive == drag)
        {
            return;
        }
        CChildStickerUI.bDragActive = drag;
        if (drag)
        {
            // On drag start the trash slides from +28 to -28; on drag end it slides back.
            this.pTweenControl.position_tween("trash_group", CChildStickerUI.trash_top, CChildStickerUI.trash_down, 0.1f, (List<string>)null);
        }
        else
        {
            this.pTweenControl.position_tween("trash_group", CChildStickerUI.trash_down, CChildStickerUI.trash_top, 0.1f, (List<string>)null);
        }
    }

    /// <summary>
    /// Searches the first child of the static container for an item whose StickerIndex matches. It
    /// removes only the first match, from the network in multiplay, from the game control and from
    /// the UI. With no match, nothing happens. It needs Start to have set the container.
    /// </summary>
    public void RemoveSticker(int instanceid)
    {
        Transform child = CChildStickerUI.container.transform.GetChild(0);
        if (child.childCount == 0)
        {
            return;
        }
        for (int i = 0; i < child.childCount; i++)
        {
            EDragDropItem component = child.GetChild(i).GetComponent<EDragDropItem>();
            if (!(component == null))
            {
                if (component.StickerIndex == instanceid)
                {
                    if (this.pGameControl.bMultiplay)
                    {
                        CSingletonMono<CNetwork>.Instance.removeSticker(instanceid);
                    }
                    this.pGameControl.RemoveSticker(this.pUserControl.UserID, instanceid);
                    this.m_CUI.RemoveDynamicUI(child.GetChild(i).gameObject.name, true);
                    break;
                }
            }
        }
    }

    public void UpdateSlideInput(bool left)
    {
        if (CChildStickerUI.bDragItem)
        {
            return;
        }
        // Left maps to +1, the same step as the prev button.
        int num = (!left) ? -1 : 1;
        this.fn_select_scroll(num);
    }

    public bool CheckItemDragging()
    {
        return CChildStickerUI.bDragItem;
    }

    public void UpdateModeSetting(bool active)
    {
        // Leaving sticker mode tweens the menu down, disables drops and hides the panel after
        // 0.25s. Entering cancels a pending hide, so a quick switch back does not hide a panel
        // that is being shown.
        if (!active)
        {
            base.Invoke("ActiveSticker", 0.25f);
            this.pTweenControl.position_tween("sticker_menu", CChildStickerUI.menu_up, CChildStickerUI.menu_pos, 0.15f, "sticker_menu", -1f);
            ((BoxCollider)CChildStickerUI.obj_coll).enabled = false;
            CChildStickerUI.container.enabled = false;
        }
        else
        {
            base.CancelInvoke("ActiveSticker");
            this.m_CUI.ActiveUI("child_sticker(Clone)", true, false);
            this.pTweenControl.position_tween("sticker_menu", CChildStickerUI.menu_pos, CChildStickerUI.menu_up, 0.15f, "sticker_menu", -1f);
            ((BoxCollider)CChildStickerUI.obj_coll).enabled = true;
            CChildStickerUI.container.enabled = true;
        }
    }

    /// <summary>
    /// Entries whose index is not in the sticker table are skipped; a sticker already placed is
    /// taken off first, so that one copy of it is placed at the loaded position.
    /// </summary>
    public void fn_coordi_dressroom(List<int_vector2> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (Table.Sticker.ContainsKey(list[i].index))
            {
                this.RemoveSticker(list[i].index);
                // The position comes from the loaded entry, and AddSticker records it through
                // EndDropSticker, which also sends it in multiplay.
                this.AddSticker(Table.Sticker[list[i].index], list[i].pos);
            }
        }
    }
}
