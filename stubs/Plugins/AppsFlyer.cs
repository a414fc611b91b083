// Stand-in for the AppsFlyer analytics plug-in: logs and keeps the key, app id, start and events it is given.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static string devKey, appId;
    public static int inits;
    public static readonly List<(string name, Dictionary<string, string> values)> events = new List<(string, Dictionary<string, string>)>();

    public static void setAppsFlyerKey(string key)
    {
        devKey = key;
        Debug.Log("AppsFlyer key " + key);
    }

    public static void setAppID(string id)
    {
        appId = id;
        Debug.Log("AppsFlyer app id " + id);
    }

    public static void init(string key, string callbackObject)
    {
        inits++;
        Debug.Log("AppsFlyer init " + key + " " + callbackObject);
    }

    /// <summary>
    /// Events are only kept in a list and logged; the real plug-in sends them to AppsFlyer.
    /// </summary>
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        events.Add((eventName, eventValues));
        Debug.Log("AppsFlyer event " + eventName + " " + string.Join(",", eventValues));
    }
}
