// Stand-in for ScratchCardManager, the scratch-card package's component on the scratch_card view
// (the card whose cover the player scratches off). Nothing is drawn here: the card counts as
// rendered (RenderQueue) once it has started.
using UnityEngine;

public class ScratchCardManager : MonoBehaviour
{
    private bool m_bRenderQueue = false;

    public bool RenderQueue { get { return m_bRenderQueue; } }

    void Start()
    {
        m_bRenderQueue = true;
    }
}
