// Stand-in for the TGSDK ad service plug-in (Together): no ad network. Init and preload answer through their
// callbacks; an ad can be shown once preloaded while the host is online, and showing plays it through.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
    public enum TGPayingUser { TGNonPayingUser, TGSmallPaymentUser, TGMediumPaymentUser, TGBigPaymentUser }

    public static class TGSDK
    {
        static bool preloaded;
        /// <summary>Placements that give a reward when watched; the host marks them.</summary>
        public static readonly HashSet<string> rewardedScenes = new HashSet<string>();
        /// <summary>Every placement shown, in order.</summary>
        public static readonly List<string> shown = new List<string>();
        public static string payingUser;

        public static Action<string> SDKInitFinishedCallback, PreloadAdSuccessCallback, PreloadAdFailedCallback,
            CPAdLoadedCallback, VideoAdLoadedCallback, AdShowSuccessCallback, AdShowFailedCallback, AdCompleteCallback,
            AdCloseCallback, AdClickCallback, AdRewardSuccessCallback, AdRewardFailedCallback;

        static bool online => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Initialize(string appId, string channelId)
        {
            Debug.Log("TGSDK init " + appId + " " + channelId);
            SDKInitFinishedCallback?.Invoke(appId);
        }

        /// <summary>
        /// Answers at once, with no download; the real SDK reports preload results asynchronously.
        /// </summary>
        public static void PreloadAd()
        {
            if (!online)
            {
                PreloadAdFailedCallback?.Invoke("offline");
                return;
            }
            preloaded = true;
            PreloadAdSuccessCallback?.Invoke("preloaded");
            VideoAdLoadedCallback?.Invoke("video");
        }

        public static bool CouldShowAd(string scene) => preloaded && online;

        public static void ShowAdScene(string scene) => Debug.Log("TGSDK scene " + scene);

        public static string GetCPImagePath(string scene) => null;

        public static void ShowCPView(string scene) { }

        public static void ReportCPClose(string scene) { }

        public static void ShowTestView(string scene) => Debug.Log("TGSDK test view " + scene);

        public static void ShowAd(string scene)
        {
            if (!CouldShowAd(scene))
            {
                AdShowFailedCallback?.Invoke(scene);
                return;
            }
            // Every callback fires at once, inside ShowAd, in this order; the real SDK calls them
            // while the video plays and closes.
            shown.Add(scene);
            Debug.Log("TGSDK ad shown " + scene);
            AdShowSuccessCallback?.Invoke(scene);
            AdCompleteCallback?.Invoke(scene);
            if (rewardedScenes.Contains(scene)) AdRewardSuccessCallback?.Invoke(scene);
            AdCloseCallback?.Invoke(scene);
        }

        public static void TagPayingUser(TGPayingUser user, string currency, float currentAmount, float totalAmount)
        {
            payingUser = user + " " + currency + " " + totalAmount;
            Debug.Log("TGSDK paying user " + payingUser);
        }
    }
}
