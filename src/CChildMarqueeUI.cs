/*
 * Scrolls text labels from right to left inside clipped panels, one panel per marquee. NewMarquee
 * queues requests in listReserv until the marquee popup exists, and Start replays them through
 * SetMarquee. SetMarquee builds a panel from a prefab, sizes its clip region, measures each text
 * and records a MarqueeSystem. Update then moves each system's labels every frame, stops labels
 * that pass the left edge, and feeds in the next text once the previous label's tail is inside the
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CChildMarqueeUI : CChildUI
{
    /// <summary>
    /// Holds the parameters of one NewMarquee call until the popup exists.
    /// </summary>
    public struct MarqueeStruct
    {
        public string index;
        public List<string> label;
        public float delay;
        public float duration;
        public Vector2 position;
        public Vector2 size;
        public string parent;
        public MarqueeStruct(string _index, List<string> _label, float _delay, float _duration, Vector2 _position, Vector2 _size, string _parent)
        {
            index = _index;
            label = _label;
            delay = _delay;
            duration = _duration;
            position = _position;
            size = _size;
            parent = _parent;
        }
    }

    /// <summary>
    /// Gap in UI units added after each label's width. It is used both in sum and in the edge tests
    /// in Update.
    /// </summary>
    private static readonly float spacing = 20f;

    /// <summary>
    /// One label on a panel. width is its printed width, and move tells Update whether to slide it.
    /// </summary>
    public class MarqueeItem
    {
        public int index;
        public float width;
        public bool move;
        public Transform trans;
        public UILabel label;

        public MarqueeItem(int _index, float _width, bool _move, Transform _trans, UILabel _label)
        {
            index = _index;
            width = _width;
            move = _move;
            trans = _trans;
            label = _label;
        }
    }
    /// <summary>
    /// State of one panel. delay is waited out by adding frame time to idle, and width is the clip
    /// width. sum totals the measured label widths plus spacing, and display indexes the text in
    /// label most recently handed out.
    /// </summary>
    public class MarqueeSystem
    {
        public string index = string.Empty;
        public float delay; public float idle;
        public float duration = 10;
        public float width;
        public float sum;
        public int display;
        public List<string> label;
        public List<MarqueeItem> list;

        public MarqueeSystem() { index = string.Empty; label = new List<string>(); list = new List<MarqueeItem>(); }
    }


    private CVisualControl pVisualControl;
    private List<MarqueeStruct> listReserv = new List<MarqueeStruct>();
    private List<MarqueeSystem> listMarquee = new List<MarqueeSystem>();

    private object _lock = new object();
    /// <summary>
    /// Scratch vector for positions. Its y is never assigned, so labels placed by Update sit at y
    /// 0.
    /// </summary>
    private Vector2 v2Temp = Vector2.zero;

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

        if (m_CUI.GetUI("child_marquee(Clone)") == null)
            pVisualControl.AddPopupUI("prefabs/ui/", "child_marquee", CChildUI.EChildID.marquee, "Anchor");
        else
            m_CUI.SetPopupChildID("child_marquee(Clone)", CChildUI.EChildID.marquee);

        // Requests made before the popup existed are built now, in order, and then dropped.
        if (listReserv.Count > 0)
        {
            for (int i = 0; i < listReserv.Count; i++)
                SetMarquee(listReserv[i].index, listReserv[i].label, listReserv[i].delay, listReserv[i].duration, listReserv[i].position, listReserv[i].size, listReserv[i].parent);

            listReserv.Clear();
        }
    }

    void Update()
    {
        if (listMarquee.Count == 0)
            return;

        for (int j = 0; j < listMarquee.Count; j++)
        {
            if (listMarquee[j].delay > listMarquee[j].idle)
            {
                listMarquee[j].idle += UnityEngine.Time.deltaTime;
                continue;
            }

            // This speed makes a label cross the panel width in duration seconds. For example,
            // width 400 and duration 10 give 40 units per second, about 0.67 per frame at 60
            // frames per second.
            float move = UnityEngine.Time.deltaTime / (listMarquee[j].duration / listMarquee[j].width);
            for (int i = 0; i < listMarquee[j].list.Count; i++)
            {
                if (!listMarquee[j].list[i].move)
                    continue;

                v2Temp.x = listMarquee[j].list[i].trans.localPosition.x - move;
                // The left edge is at -width/2. For example, with width 400 and a label 100 wide,
                // the label leaves once x + 120 < -200, that is x < -320. It then waits at the
                // right edge, x 200, with move off.
                bool outofwindow = v2Temp.x + listMarquee[j].list[i].width + spacing < -(listMarquee[j].width / 2);
                if (outofwindow)
                {
                    v2Temp.x = listMarquee[j].width / 2;
                    listMarquee[j].list[i].move = false;
                }
                listMarquee[j].list[i].trans.localPosition = v2Temp;

                if (outofwindow)
                    continue;

                // Becomes true once the label's right end plus spacing is inside the right edge,
                // leaving room for the next label to enter.
                bool tail = v2Temp.x + listMarquee[j].list[i].width + spacing < (listMarquee[j].width / 2);
                if (!tail)
                    continue;

                bool overlap = false;
                int idx = 0;
                // The target is normally the label after this index. For the last label, overlap
                // is set when label 0 is still moving and sum minus label 0's width is below the
                // panel width. In that case a new label is cloned; otherwise the target wraps to
                // label 0.
                if (listMarquee[j].list.Count > listMarquee[j].list[i].index + 1)
                    idx = listMarquee[j].list[i].index + 1;
                else
                {
                    overlap = listMarquee[j].list[0].move && (listMarquee[j].sum - listMarquee[j].list[0].width) < listMarquee[j].width;
                    if (!overlap)
                        idx = 0;
                    else
                        idx++;
                }

                // Without overlap, nothing happens while the target is still moving, so a target
                // is started only when it is stopped.
                if (!overlap && listMarquee[j].list[idx].move)
                    continue;

                // Advances to the next text and wraps to 0 after the last one. The same counter
                // serves both reused and cloned labels.
                listMarquee[j].display++;
                if (listMarquee[j].display >= listMarquee[j].label.Count)
                    listMarquee[j].display = 0;

                if (overlap)
                {
                    // The extra label is copied from label 0 and named from the marquee index plus
                    // a number past the list count. It starts at the right edge with the next
                    // text, and its width is added to sum.
                    GameObject clone = GameObject.Instantiate(listMarquee[j].list[0].label.gameObject) as GameObject;
                    if (clone == null)
                        continue;

                    idx = listMarquee[j].list.Count + 1;
                    clone.name = m_CUI.SbString(listMarquee[j].index, idx);
                    m_CUI.AddDynamicUI(clone.transform, listMarquee[j].index);
                    UnityEngine.Component cell = m_CUI.GetUI(m_CUI.SbString(listMarquee[j].index, idx));
                    if (cell == null)
                        continue;
                    v2Temp.x = listMarquee[j].width / 2;
                    Transform trans = cell.transform;
                    trans.localPosition = v2Temp;

                    UILabel label = (UILabel)cell;
                    label.text = listMarquee[j].label[listMarquee[j].display];
                    listMarquee[j].sum += label.printedSize.x + spacing;
                    MarqueeItem newItem = new MarqueeItem(i + 1, label.printedSize.x, true, trans, label);
                    listMarquee[j].list.Add(newItem);
                    continue;
                }

                // A stopped label already waits at the right edge. Giving it the next text, its
                // new printed width and move is enough to restart it.
                if (!listMarquee[j].list[idx].move)
                {
                    listMarquee[j].list[idx].label.text = listMarquee[j].label[listMarquee[j].display];
                    listMarquee[j].list[idx].width = listMarquee[j].list[idx].label.printedSize.x;
                    listMarquee[j].list[idx].move = true;
                }
            }
        }
    }

    /// <summary>
    /// Builds and registers one marquee panel. It returns without registering anything in these
    /// cases: there are no texts, the prefab lacks a UIPanel or a child UILabel, or calc_size_label
    /// is missing.
    /// </summary>
    private void SetMarquee(string index, List<string> label, float delay, float duration, Vector2 position, Vector2 size, string parent = "")
    {
        if (label.Count == 0)
            return;

        //Acquire lock to ensure item doesn't get added in between logic ticks.
        lock (_lock)
        {
            GameObject clone = GameObject.Instantiate(CAssetControl.Load<GameObject>("prefabs/ui/marquee_panel")) as GameObject;
            if (clone == null)
                return;

            if (clone.transform.childCount == 0)
                return;

            UIPanel uipanel = clone.GetComponent<UIPanel>();
            if (uipanel == null)
                return;

            Transform trans = clone.transform.GetChild(0);
            UILabel setup = trans.GetComponent<UILabel>();
            if (setup == null)
                return;

            clone.name = index;

            // The first child label is named index plus 1. This matches the loop below, whose
            // first lookup uses idx 1.
            setup.name = m_CUI.SbString(index, 1);
            setup.text = label[0];

            if (parent != string.Empty)
                m_CUI.AddDynamicUI(clone.transform, parent);
            else
                m_CUI.AddDynamicUI(clone.transform, "child_marquee(Clone)");

            // calc_size_label is only used to measure each text's printed width.
            UILabel calc = (UILabel)m_CUI.GetUI("calc_size_label");
            if (calc == null)
            {
                // Without the measuring label, child_marquee(Clone) is removed and nothing is
                // registered.
                m_CUI.RemoveDynamicUI("child_marquee(Clone)", true);
                return;
            }


            Vector4 baseclip = uipanel.baseClipRegion;
            baseclip.x = position.x;
            baseclip.y = position.y;
            // A zero size keeps the prefab's clip size, while position always replaces the clip
            // offset.
            if (size != Vector2.zero)
            {
                baseclip.z = size.x;
                baseclip.w = size.y;
            }
            uipanel.SetRect(baseclip.x, baseclip.y, baseclip.z, baseclip.w);

            MarqueeSystem mSystem = new MarqueeSystem();
            mSystem.index = index;
            mSystem.delay = delay;
            mSystem.duration = duration;
            mSystem.width = baseclip.z;

            int idx = 0;
            Vector2 v2 = new Vector2(mSystem.width / 2, 0);
            for (int i = 0; i < label.Count; i++)
            {
                calc.text = label[i];
                // Another label copy is added only once sum minus the first label's width exceeds
                // the panel width. Short lists therefore add no copies.
                if (i > 0 && mSystem.width < (mSystem.sum - mSystem.list[0].width))
                {
                    GameObject clone1 = GameObject.Instantiate(setup.gameObject) as GameObject;
                    clone1.name = m_CUI.SbString(mSystem.index, i);
                    m_CUI.AddDynamicUI(clone1.transform, index);
                }
                mSystem.sum += calc.printedSize.x + spacing;

                // idx rises while the panel has more children than idx, and otherwise wraps to 0.
                // The cell named index plus idx receives this text, and if that name is not found
                // the text is skipped.
                if (clone.transform.childCount > idx)
                    idx++;
                else
                    idx = 0;

                UnityEngine.Component cell = m_CUI.GetUI(m_CUI.SbString(mSystem.index, idx));
                if (cell == null)
                    continue;
                Transform trans1 = cell.transform;
                trans1.localPosition = v2;

                // Every label starts at the right edge. Only the first one moves at once; the rest
                // wait for Update.
                MarqueeItem mItem = new MarqueeItem(i, calc.printedSize.x, i == 0, trans1, (UILabel)cell);
                mSystem.label.Add(label[i]);
                mSystem.list.Add(mItem);
            }


            listMarquee.Add(mSystem);
        }
    }

    /// <summary>
    /// Single text with an explicit clip position and size. It is queued if the popup does not
    /// exist yet.
    /// </summary>
    public void NewMarquee(string index, string label, float delay, float duration, Vector2 position, Vector2 size, string parent = "")
    {
        if (m_CUI.GetUI("child_marquee(Clone)") == null)
        {
            listReserv.Add(new MarqueeStruct(index, new List<string> { label }, delay, duration, position, size, parent));
            return;
        }
        SetMarquee(index, new List<string> { label }, delay, duration, position, size, parent);
    }

    /// <summary>
    /// Single text with zero position and size, so the prefab's clip size is kept and the clip
    /// offset is set to zero.
    /// </summary>
    public void NewMarquee(string index, string label, float delay, float duration, string parent = "")
    {
        if (m_CUI.GetUI("child_marquee(Clone)") == null)
        {
            listReserv.Add(new MarqueeStruct(index, new List<string> { label }, delay, duration, Vector2.zero, Vector2.zero, parent));
            return;
        }
        SetMarquee(index, new List<string> { label }, delay, duration, Vector2.zero, Vector2.zero, parent);
    }

    /// <summary>
    /// Several texts shown in turn on one panel. The list is stored as given when queued.
    /// </summary>
    public void NewMarquee(string index, List<string> label, float delay, float duration, Vector2 position, Vector2 size, string parent = "")
    {
        if (m_CUI.GetUI("child_marquee(Clone)") == null)
        {
            listReserv.Add(new MarqueeStruct(index, label, delay, duration, position, size, parent));
            return;
        }
        SetMarquee(index, label, delay, duration, position, size, parent);
    }

   
}
