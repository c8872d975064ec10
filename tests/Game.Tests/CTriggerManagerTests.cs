/*
 * Tests CTriggerManager in-process with a trigger subclass whose only behaviour is counting its
 * OnDestroy calls, so the effect of clearing can be checked from outside.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class CTriggerManagerTests
{
    private class CCountTrigger : CTrigger
    {
        public int iDestroyed;

        public CCountTrigger(float fStartTime, float fDurationTime) : base(fStartTime, fDurationTime) { }

        public override void Start() { }
        public override void Update() { }
        /// <summary>
        /// Counted rather than set, so a trigger destroyed twice would show 2 and fail the
        /// assertion.
        /// </summary>
        public override void OnDestroy() { iDestroyed++; }
    }

    // Delaying all shifts every trigger, and clearing the list ends each trigger through its OnDestroy.
    [Fact]
    public void DelayTriggerAllShiftsEveryTriggerAndClearTriggerDestroysThem()
    {
        CTriggerManager pManager = new CTriggerManager(CManager.EManagerID.MI_TRIGGER_MANAGER, 0f);
        CCountTrigger[] arrTrigger = { new CCountTrigger(10f, 5f), new CCountTrigger(20f, 5f) };
        foreach (CCountTrigger pTrigger in arrTrigger)
            pManager.CreateTrigger(pTrigger);

        // Start times 10 and 20 plus 3 give 13 and 23; the end times, start plus the 5-second
        // duration, move with them from 15 and 25 to 18 and 28.
        pManager.DelayTriggerAll(3f);
        Assert.Equal(new float[] { 13f, 23f }, new float[] { arrTrigger[0].fStartTime, arrTrigger[1].fStartTime });
        Assert.Equal(new float[] { 18f, 28f }, new float[] { arrTrigger[0].fEndTime, arrTrigger[1].fEndTime });

        pManager.ClearTrigger();
        Assert.Equal(new int[] { 1, 1 }, new int[] { arrTrigger[0].iDestroyed, arrTrigger[1].iDestroyed });
        Assert.Equal(0, pManager.GetTypeCount(typeof(CCountTrigger)));
    }
}
