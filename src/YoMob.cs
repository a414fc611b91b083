/*
 * Wraps the TGSDK ad library behind a singleton. The first Awake picks the scene and app IDs,
 * initializes the SDK, and registers callbacks before preloading ads. ShowAd plays the scene ad
 * used for reviving: a reward callback calls GameState's resurrection, and an unavailable ad
 * resumes the game instead. The isClicked flag blocks repeat ShowAd calls until a show-failed,
 * complete, close, click or reward callback clears it.
 */
using UnityEngine;
using Together;

public class YoMob : MonoBehaviour
{
    public static YoMob instance;
    /// <summary>
    /// Awake reads this flag, so it must be set in the Inspector; it selects which ID set and app
    /// ID are passed to Initialize.
    /// </summary>
    public bool isCN_Android = false;
    private bool isClicked = false;
    private bool ifNeedPlayAd = false;
    private string sceneid = "YOUR_SCENE_ID";
    private string sceneid_GameOver = "YOUR_GAMEOVER_SCENE_ID";

    void Awake()
    {
        if (instance == null)
        {

            instance = this;
            // Assigned before Initialize so that the finish message is logged.
            TGSDK.SDKInitFinishedCallback = (msg) =>
            {
                Log("TGSDK finished : " + msg);
            };

            if (isCN_Android)
            {
                sceneid = "YOUR_CN_SCENE_ID";
                sceneid_GameOver = "YOUR_CN_GAMEOVER_SCENE_ID";
                TGSDK.Initialize("YOUR_CN_APP_ID", "10053");
            }
            else
            {
                sceneid = "YOUR_SCENE_ID";
                sceneid_GameOver = "YOUR_GAMEOVER_SCENE_ID";
                TGSDK.Initialize("YOUR_APP_ID", "10035");
            }
           
            PreloadAd();
        }
    }
    
    public void uploadPayUser()
    {
        TGSDK.TagPayingUser(TGPayingUser.TGMediumPaymentUser, "USD", 0.0f, 1.99f);
    }
    

    public void Log(string message)
    {
        Debug.Log("[TGSDK-Unity]  " + message);
    }

    public void PreloadAd()
    {

        // Every handler is assigned before TGSDK.PreloadAd, so events raised by the preload reach
        // them.
        TGSDK.PreloadAdSuccessCallback = (msg) =>
        {
            Log("PreloadAdSuccessCallback : " + msg);
        };

        TGSDK.PreloadAdFailedCallback = (msg) =>
        {
            Log("PreloadAdFailedCallback : " + msg);
        };

        TGSDK.CPAdLoadedCallback = (msg) =>
        {
            Log("CPAdLoadedCallback : " + msg);
        };

        TGSDK.VideoAdLoadedCallback = (msg) =>
        {

            Log("VideoAdLoadedCallback : " + msg);
        };

        TGSDK.AdShowSuccessCallback = (msg) =>
        {

            Log("AdShowSuccessCallback : " + msg);
        };

        TGSDK.AdShowFailedCallback = (msg) =>
        {
            Log("AdShowFailedCallback : " + msg);
            isClicked = false;
        };

        TGSDK.AdCompleteCallback = (msg) =>
        {
            Log("AdCompleteCallback : " + msg);
            isClicked = false;
        };

        TGSDK.AdCloseCallback = (msg) =>
        {
            Log("AdCloseCallback : " + msg);
            isClicked = false;
        };

        TGSDK.AdClickCallback = (msg) =>
        {
            Log("AdClickCallback : " + msg);
            isClicked = false;
        };


        TGSDK.AdRewardSuccessCallback = (msg) =>
        {
            Log("AdRewardSuccessCallback : " + msg);
            isClicked = false;
            // Only a successful reward revives the player; the other end states only clear
            // isClicked.
            HandleShowResult();
        };

        TGSDK.AdRewardFailedCallback = (msg) =>
        {
            Log("AdRewardFailedCallback : " + msg);
            isClicked = false;
        };

        TGSDK.PreloadAd();
    }

    public bool ifCanShowRebornAD()
    {
        bool isCan = false;
        if (TGSDK.CouldShowAd(sceneid))
        {
            isCan = true;
        }
        return isCan;
    }

    public void ShowAd()
    {
        if (isClicked)
        {
            return;
        }

        // ShowAdScene runs before the availability check, even when the ad then cannot be shown.
        TGSDK.ShowAdScene(sceneid);
        if (TGSDK.CouldShowAd(sceneid))
        {
            isClicked = true;
            string cpImagePath = TGSDK.GetCPImagePath(sceneid);
            // The CP view is shown, and its close reported, only when the SDK returns an image
            // path.
            if (cpImagePath != null)
            {
                Log("cpImagePath : " + cpImagePath);
                TGSDK.ShowCPView(sceneid);
                TGSDK.ReportCPClose(sceneid);
            }
            TGSDK.ShowAd(sceneid);
        }
        else
        {
            Log("Scene " + sceneid + " could not to show");
            CantShowADS();
        }
    }

    public void ShowAd_GameOver()
    {
        // A missing key defaults to "True", and Boolean.Parse throws on stored text that is
        // neither true nor false. The ad plays only when the value is true and the game-over scene
        // has an ad ready.
        bool isNoAd = System.Boolean.Parse(PlayerPrefs.GetString("noAd", System.Boolean.TrueString));
        if (isNoAd && TGSDK.CouldShowAd(sceneid_GameOver))
        {
            TGSDK.ShowAd(sceneid_GameOver);
        }
    }

    public void ShowLoadingAD()
    {
        if (ifNeedPlayAd)
        {
            string cpImagePath = TGSDK.GetCPImagePath(sceneid);
            if (cpImagePath != null)
            {
                Log("cpImagePath : " + cpImagePath);
                TGSDK.ShowCPView(sceneid);
                TGSDK.ReportCPClose(sceneid);
            }
            TGSDK.ShowAd(sceneid);
            // Clearing the flag makes each request play at most once.
            ifNeedPlayAd = false;
        }
    }




    public void ShowTestView()
    {
        TGSDK.ShowTestView(sceneid);
    }
    void HandleShowResult()
    {
        GameState.instance.SuccessResurrection();
    }

    void CantShowADS()
    {
      GameState.instance.Resume();
    }
}
