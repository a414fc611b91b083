/*
 * Sends game start and game clear events to the AppsFlyer analytics SDK, and skips every call when
 * isCN_Android is set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class MAppsFlyer : MonoBehaviour
{
    public static MAppsFlyer instance;

    //中国Android版かどうかのフラグ
    public bool isCN_Android = false;
    // Use this for initialization
    void Awake()
    {
        if (!isCN_Android) 
        {
            // Only the first non-CN object becomes the static instance and initializes the SDK;
            // later copies leave it alone.
            if (instance == null)
            {
                instance = this;
                //設定とSDKの初期化
                AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
                AppsFlyer.setAppID("com.example.game");
                AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
            }
        }

    }
    //ゲーム開始時の呼び出し-isCN_Androidがfalseなら
    public void GameStart()
    {
		if(!isCN_Android)
        {
            Dictionary<string, string> mEvent = new Dictionary<string, string>();
            // The timestamp is local time turned into a string in the current culture's default
            // format.
            mEvent.Add("af_time", System.DateTime.Now + "");
            AppsFlyer.trackRichEvent("af_gameStart", mEvent);
        }
    }

    //ゲームクリア時の呼び出し-isCN_Androidがfalseなら
    public void GameComplete()
    {
        if(!isCN_Android)
        {
            Dictionary<string, string> mEvent = new Dictionary<string, string>();
            mEvent.Add("af_time", System.DateTime.Now + "");
            AppsFlyer.trackRichEvent("af_gameComplete", mEvent);
        }
    }
}
