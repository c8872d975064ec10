/*
 * Jitters a named UI object around its saved position as a trigger. Start looks up the object and
 * records its position and rotation. Update moves it to a random offset from that position each
 * frame until its own counter passes the duration, and OnDestroy puts the position and rotation
 * back.
 */
using UnityEngine;

public class CTriggerShake : CTrigger
{
    private readonly static float speed = 0.025f;
    private bool shaking;
    private string m_target = string.Empty;
    private Vector3 defaultPos = Vector3.zero;
    private Quaternion defaultRot = Quaternion.identity;

    private bool m_bIs2D;

    private float m_fDecreasePoint;
    private float m_fDurationTime;

    Transform objTransform;

    float counter;

    public CTriggerShake(float fStartTime, float fDurationTime, float fDecreasePoint, string strTarget, bool bIs2D = false) : base(fStartTime, fDurationTime)
    {
        m_target = strTarget;
        m_fDecreasePoint = fDecreasePoint;
        m_fDurationTime = fDurationTime;

        m_bIs2D = bIs2D;
    }

    public override void OnDestroy()
    {
        if (objTransform == null)
        {
            return;
        }

        objTransform.position = defaultPos;
        objTransform.rotation = defaultRot;
    }

    public override void Start()
    {
        // No shake happens when the decrease point is not below the duration; objTransform stays
        // null, so OnDestroy does nothing either.
        if (m_fDecreasePoint >= m_fDurationTime)
        {
            return;
        }

        CVisualControl pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        if (pVisualControl == null)
        {
            return;
        }

        if (pVisualControl.pUI == null)
        {
            return;
        }

        var ui = pVisualControl.pUI.GetUI(m_target);

        if (ui == null)
        {
            return;
        }

        if (ui.gameObject == null)
        {
            return;
        }

        objTransform = ui.gameObject.transform;
        defaultPos = objTransform.position;
        defaultRot = objTransform.rotation;
        shaking = true;
    }

    public override void Update()
    {
        if (!shaking)
        {
            return;
        }

        // The counter sums deltaTime from the first update; once it reaches the duration, the
        // object holds its last random offset until OnDestroy restores it.
        if (counter >= m_fDurationTime)
        {
            return;
        }

        counter += Time.deltaTime;

        if (m_bIs2D)
        {
            // Each frame's offset is a random point inside a sphere of radius 0.025; in 2D mode y
            // and z keep their saved values, so only x moves.
            var calc = defaultPos + Random.insideUnitSphere * speed;
            calc.z = defaultPos.z;
            calc.y = defaultPos.y;
            objTransform.position = calc;
        }
        else
        {
            objTransform.position = defaultPos + Random.insideUnitSphere * speed;
        }
    }
}
