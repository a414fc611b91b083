/*
 * Drives the store, the no-ads purchase and the analytics hooks through scripted clicks, then
 * checks coin balances, the owned and selected shields, scene changes, PlayerPrefs, the save text
 * and the captured console output. ToStore opens the store from the start scene. Log captures what
 * the purchasing code writes to standard error so the tests can match its messages.
 */
using System;
using System.IO;
using System.Linq;
using Together;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>J15–J17: the shield store, the no-ads purchase and the analytics.</summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// Reads the Text component of the object with this name; the object must exist and carry a
    /// Text.
    /// </summary>
    static string Label(string name) => Named(name).GetComponent<Text>().text;

    static void ToStore()
    {
        Do("tap", "wait 1", "click store");
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void J15_BuyingAShieldSpendsCoinsSelectsItAndCloseShowsIt()
    {
        ToStore();
        Assert.Equal("X0", Label("Coins"));
        // Costs for store slots 1 to 3 read Own, X5 and X10, so the first shield is owned from the
        // start.
        Assert.Equal(new[] { "Own", "X5", "X10" }, new[] { 1, 2, 3 }.Select(i => Label("Shield " + i + " cost")));
        PlayerJson.Instance.AddEnergy(12);
        // Button 1 buys "Shield 2" for 5 coins: 12 − 5 = 7, it becomes usedCharacter 1, and it is
        // added to the saved list.
        Do("click buy 1");
        Assert.Equal(7, PlayerJson.Instance.energy);
        Assert.Equal(1, PlayerJson.Instance.usedCharacter);
        Assert.Contains("\"Shield 1\",\"Shield 2\"", SaveText);
        Assert.Equal("X7", Label("Coins"));

        int sounds = AudioManager.instance.button_Audio.plays;
        // Close plays the button sound at once and switches back to scene 0 between 0.1 and 0.3
        // seconds later, with the bought shield shown in the loadout.
        Do("click close");
        Assert.Equal(sounds + 1, AudioManager.instance.button_Audio.plays);
        Do("wait 0.1");
        Assert.Equal(1, Engine.scene);
        Do("wait 0.2");
        Assert.Equal(0, Engine.scene);
        Assert.Equal("Loadout", Top);
        Assert.True(Named("Shield 2").activeSelf);
        Assert.False(Named("Shield 1").activeSelf);
    }

    [Fact]
    public void J15_TooFewCoinsChangeNothingAndAnOwnedShieldIsSelected()
    {
        PlayerJson.Instance.AddCharacter("Shield 3");
        PlayerJson.Instance.AddEnergy(4);
        PlayerJson.Instance.Save();
        string saved = SaveText;
        ToStore();
        Assert.Equal("Own", Label("Shield 3 cost"));
        // With 4 coins, the 5-coin shield can't be bought: energy, selection, the owned list and
        // the save text are all unchanged.
        Do("click buy 1");
        Assert.Equal(4, PlayerJson.Instance.energy);
        Assert.Equal(0, PlayerJson.Instance.usedCharacter);
        Assert.DoesNotContain("Shield 2", PlayerJson.Instance.characters);
        Assert.Equal(saved, SaveText);
        // Button 2 on an owned shield only selects it, costs nothing and returns to scene 0 within
        // 0.3 seconds.
        Do("click buy 2", "wait 0.3");
        Assert.Equal(2, PlayerJson.Instance.usedCharacter);
        Assert.Equal(4, PlayerJson.Instance.energy);
        Assert.Equal(0, Engine.scene);
        Assert.True(Named("Shield 3").activeSelf);
    }

    static string Log(Action act)
    {
        // Standard error is restored in finally, so a throwing action still leaves Console.Error
        // as it was before.
        var was = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { act(); }
        finally { Console.SetError(was); }
        return log.ToString();
    }

    [Fact]
    public void J16_TheNoAdsPurchaseIsAnsweredUnpaidUnlessCompleted()
    {
        Named("PurchaseWait").SetActive(true);
        // Clicking pay alone ends in OnPurchaseFailed, hides PurchaseWait and leaves noAd unset,
        // since reading it with the default "True" still gives "True".
        string log = Log(() => Do("click pay"));
        Assert.Contains("Purchasing product asychronously: 'ad_01'", log);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'ad_01'", log);
        Assert.False(Named("PurchaseWait").activeSelf);
        Assert.Equal("True", PlayerPrefs.GetString("noAd", "True"));

        string payload = "{\"json\":\"{}\",\"signature\":\"sig\"}";
        // The payload JSON is embedded as an escaped string inside the receipt, with each quote
        // becoming a backslash and a quote.
        string receipt = "{\"Store\":\"GooglePlay\",\"Payload\":\"" + payload.Replace("\"", "\\\"") + "\"}";
        Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.CompletePurchase("ad_01", receipt));
        // Completing the purchase sets noAd to "False", marks a paying user, and stops
        // ShowAd_GameOver from adding a shown ad.
        Assert.Equal("False", PlayerPrefs.GetString("noAd", "True"));
        Assert.StartsWith("TGMediumPaymentUser", TGSDK.payingUser);
        // No game-over ad after the no-ads purchase.
        int shown = TGSDK.shown.Count;
        YoMob.instance.ShowAd_GameOver();
        Assert.Equal(shown, TGSDK.shown.Count);

        // Restore is reported as unsupported until the platform is set to IPhonePlayer, where it
        // continues.
        Assert.Contains("Not supported on this platform", Log(() => Do("click restore")));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("RestorePurchases continuing: True", Log(() => Do("click restore")));
    }

    [Fact]
    public void J16_OfflineTheStoreDoesNotStart()
    {
        Engine.Reset();
        NewStore();
        // With no network, the store never reports OnInitialized, and pay fails as not
        // initialized.
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.Start(0);
        string log = Log(() => Do("wait 0.1", "click pay"));
        Assert.DoesNotContain("OnInitialized", log);
        Assert.Contains("BuyProductID FAIL. Not initialized.", log);
    }

    [Fact]
    public void J17_AnalyticsStartOnceAndTrackEachGameWithItsTime()
    {
        Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.devKey);
        int inits = AppsFlyer.inits;
        // A second MAppsFlyer component does not start AppsFlyer again.
        new GameObject("second").AddComponent<MAppsFlyer>();
        Assert.Equal(inits, AppsFlyer.inits);
        int events = AppsFlyer.events.Count;
        ToGame();
        Assert.Equal("af_gameStart", AppsFlyer.events[events].name);
        // Starting a game logs af_gameStart with an af_time value that parses as a date; an enemy
        // reaching the player, followed by seven seconds, adds af_gameComplete as the only other
        // event.
        Assert.True(DateTime.TryParse(AppsFlyer.events[events].values["af_time"], out _));
        EnemyReachesPlayer();
        Engine.Run(7);
        Assert.Equal(new[] { "af_gameStart", "af_gameComplete" }, AppsFlyer.events.Skip(events).Select(e => e.name));
    }
}
