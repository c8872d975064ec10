/*
 * Sends purchase and custom events to the Kochava Tracker, and also logs purchases to Firebase
 * Analytics once Firebase reports its dependencies as available. Init starts that check
 * asynchronously and reports the control as loaded without waiting for it. OnLoadControl then
 * creates the tracking root prefab, once, and keeps it across scene loads.
 */
using Kochava;
using UnityEngine;

public class CTrackingControl : CControl
{
    bool m_bLoadAnalytics = false;
    bool m_bLoadTrackingRoot = false;
    public CTrackingControl(EControlID eControlID, float fUpdateTime) : base(eControlID, fUpdateTime)
    {
    }

    public override void OnDestroy()
    {

    }

    public override void Init()
    {
        // The flag stays false until this callback runs, so payments tracked earlier reach Kochava
        // only.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                m_bLoadAnalytics = true;
                // Set a flag here indicating whether the Firebase is ready to use by your app.
            }
            else
            {
                // Firebase Unity SDK is not safe to use here.
                m_bLoadAnalytics = false;
            }
        });
        CSingleton<CClient>.Instance.AddControlLoadComplete();
    }

    public override void OnLoadControl()
    {
        LoadSetting();
    }

    public override void Update()
    {
    }

    public void LoadSetting()
    {
        // The flag stops a second root from being created if OnLoadControl runs again.
        if (m_bLoadTrackingRoot) return;
        m_bLoadTrackingRoot = true;
        GameObject go = (GameObject)Object.Instantiate(CAssetControl.Load<GameObject>("global_prefabs/traking_root"));
        Object.DontDestroyOnLoad(go);
    }

    public void track_payment(string item, float price)
    {
        Tracker.SendEvent(new Kochava.Event(Kochava.EventType.Purchase)
        {
            name = item,
            price = price,
        });

        if (m_bLoadAnalytics)
        {
            // Logged as a "payment" event whose parameter is named after the item and holds the
            // price.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("payment", item, price);
        }
    }

    public void track_event(string ev)
    {
        Tracker.SendEvent(ev);
    }

    public void track_event(string ev, string arg)
    {
        Tracker.SendEvent(ev, arg);
    }
}
