// Stand-in for the AppsFlyer attribution SDK (AppsFlyer): nothing is sent anywhere; the settings
// are held and the launch and events are written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    static string devKey, appId;
    static bool collectImei;

    public static void setAppsFlyerKey(string key) { devKey = key; }
    public static void setAppID(string id) { appId = id; }
    public static void setCollectIMEI(bool collect) { collectImei = collect; }
    public static void init(string key) { devKey = key; Debug.Log("AppsFlyer init " + appId); }
    public static void trackAppLaunch() { Debug.Log("AppsFlyer launch"); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string values = eventValues == null ? "" : string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value));
        Debug.Log("AppsFlyer event " + eventName + " {" + values + "}");
    }
}
