/*
 * Walks through the screens of a game in order. Each test starts from the game the GameTest
 * constructor has already begun in scene 0, drives it with text commands and timed runs, and
 * checks the top state's name, named scene objects, the shield orbit and the save file. Waits are
 * in seconds of game time, so most checks depend on how long each screen takes to change.
 */
using System.IO;
using System.Linq;
using Together;
using UnityEngine;
using Xunit;

/// <summary>J1–J4 and J11–J13: the screens a game goes through, from the start's scene.</summary>
public class FlowTests : GameTest
{
    [Fact]
    public void J1_StartEntersTheGuideWithTheSaveAndAnOrbitingShield()
    {
        // The constructor has already started the game and run one frame, so the save file, the
        // guide and the shield exist when this body begins.
        Assert.True(File.Exists(Path.Combine(dir, "save.json")));
        Assert.Equal("GameGuide", Top);
        Assert.All(GameManager.instance.states, s => Assert.Same(GameManager.instance, s.manager));
        Assert.True(Named("GuideCanvas").activeSelf);
        Assert.Equal(Scenes.PlayerPos + new Vector3(0, 100, 0), shield.transform.parent.position);
        Vector3 before = shield.transform.position;
        Engine.Run(0.5f);
        Assert.NotEqual(before, shield.transform.position);
        Assert.InRange(shield.radius, 50, 110);
        Assert.True(Named("Shield 1").activeSelf);
        Assert.False(Named("Shield 2").activeSelf);
    }

    [Fact]
    public void J2_TapFadesTheGuideIntoLoadoutAndALeftGuideIsSkipped()
    {
        // Right after the tap only the fade-out has begun and GameGuide is still on top; Loadout
        // takes over within the next 0.5 seconds.
        Do("tap");
        Assert.Equal("fade_out_001", Named("GuideCanvas").GetComponent<Animator>().playing);
        Assert.Equal("GameGuide", Top);
        Do("wait 0.5");
        Assert.Equal("Loadout", Top);
        Assert.False(Named("GuideCanvas").activeSelf);
        // Asking for the guide again once it has been left changes nothing after a frame.
        GameManager.instance.SwitchState("GameGuide");
        Engine.Frame();
        Assert.Equal("Loadout", Top);
    }

    [Fact]
    public void J2_AHoldOnTheGuideSwitchesToLoadoutOnce()
    {
        Do("hold", "wait 0.55");
        Assert.Equal("Loadout", Top);
        // A second switch would enter Loadout again and turn the stone back on.
        Find<Loadout>().LeftTrig.enabled = false;
        Do("wait 0.5");
        Assert.False(Find<Loadout>().LeftTrig.enabled);
    }

    [Fact]
    public void J3_HoldingWidensTheOrbitReleasingNarrowsItAndKeyOneKeepsIt()
    {
        Do("tap", "wait 1");
        // The stones would start the game on the way out; this test keeps to the orbit.
        Find<Loadout>().LeftTrig.enabled = Find<Loadout>().RightTrig.enabled = false;
        // After a second of holding the radius is past 180, and the slider shows it clamped to
        // 90..450, so a radius of 200 reads 200 and one of 460 would read 450.
        Do("hold", "wait 1");
        float wide = shield.radius;
        Assert.True(wide > 180, "radius " + wide);
        Assert.Equal(Mathf.Clamp(wide, 90, 450), Find<UnityEngine.UI.Slider>().value, 0);
        Do("wait 4");
        Assert.InRange(shield.radius, 400, 455);
        // With key 1 held the mouse release does not narrow the orbit; once the key is up the
        // orbit shrinks to 50..61 within two seconds and the slider rests at its floor of 90.
        Do("hold Alpha1", "release", "wait 1");
        Assert.InRange(shield.radius, 400, 455);
        Do("release Alpha1", "wait 2");
        Assert.InRange(shield.radius, 50, 61);
        Assert.Equal(90, Find<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void J4_BothStonesStartTheGame()
    {
        Do("tap", "wait 1", "hold");
        // RunUntil checks before each frame for up to 5 × 60 = 300 frames; the start trigger
        // counts its hit while Loadout is still on top, and Game follows later.
        Assert.True(RunUntil(() => StartGameTrig.Hitnum == 1, 5));
        Assert.Equal("Loadout", Top);
        Assert.True(RunUntil(() => Top == "Game", 5));
        Assert.False(Named("LeftStone").activeSelf);
        Assert.False(Named("RightStone").activeSelf);
        Assert.False(Find<Loadout>().LeftTrig.enabled);
        Assert.Equal(2, Named("BrokenStones").transform.childCount);
        Assert.True(player.Gaming);
        Assert.True(Named("LoadoutCanvas").GetComponent<Animator>().GetBool("InGame"));
        Assert.True(Named("GameCanvas").activeSelf);
    }

    [Fact]
    public void J11_AnEnemyReachingThePlayerKillsItAndOffersTheRevive()
    {
        ToGame();
        Engine.Run(0.2f);
        Assert.True(Named("props(Clone)") != null);
        int vibrations = Handheld.vibrations;
        EnemyReachesPlayer();
        Engine.Frame();
        Assert.True(player.isdead);
        Assert.Equal(0, Enemies);
        Assert.Null(Named("props(Clone)"));
        Assert.Null(shield);
        Assert.Null(Named("around(Clone)"));
        Assert.False(Named("ComboFx").activeSelf);
        Assert.Same(Named("core").transform, Named("game over(Clone)").transform.parent);
        Assert.Equal(vibrations + 1, Handheld.vibrations);
        // The popup waits: still hidden at 0.6 seconds, shown by 0.9, with Game still on top.
        Engine.Run(0.6f);
        Assert.False(Named("DeathPopup").activeSelf);
        Engine.Run(0.3f);
        Assert.True(Named("DeathPopup").activeSelf);
        Assert.Equal("Game", Top);
    }

    [Fact]
    public void J11_WithNoReviveAdTheGameFailsAtOnce()
    {
        ToGame();
        // With no connection no revive is offered, and GameOver follows within 1.3 seconds of the
        // death.
        Application.internetReachability = NetworkReachability.NotReachable;
        EnemyReachesPlayer();
        Engine.Run(1.3f);
        Assert.False(Named("DeathPopup").activeSelf);
        Assert.Equal("GameOver", Top);
    }

    [Fact]
    public void J12_ReviveKeepsScoreAndLevelAndStartsEverythingAgainOnce()
    {
        ToGame();
        Quiet();
        player.AddScore(5);
        int level = GameState.instance.Level;
        EnemyReachesPlayer();
        Engine.Run(1);
        // The revive restores time scale 1 and shows a tap area after 0.2 seconds; the tap brings
        // the player back with a new shield and two pickups.
        Do("click revive");
        Assert.False(Named("DeathPopup").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Do("wait 0.2");
        Assert.True(Named("TapArea").activeSelf);
        Do("tap");
        Assert.False(player.isdead);
        Assert.False(player.isResurre);
        Assert.Equal(5, player.score);
        Assert.Equal(level, GameState.instance.Level);
        Assert.NotNull(shield);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag(StringManager.Tag_Props).Length + GameObject.FindGameObjectsWithTag(StringManager.Tag_Coins).Length);
        Quiet();
        Engine.Run(10.5f);
        Assert.True(GameObject.FindGameObjectsWithTag(StringManager.Tag_Props).Length >= 2);
        // A second death offers no revive.
        EnemyReachesPlayer();
        Engine.Run(1.5f);
        Assert.False(Named("DeathPopup").activeSelf);
        Assert.Equal("GameOver", Top);
    }

    [Fact]
    public void J13_GameOverComesOnceWithTheAdAndAgainStartsAFreshGameAtTheFirstPace()
    {
        // Ten quiet seconds with score 4 give a level and a count of completion events to compare
        // with the second game.
        ToGame();
        Quiet();
        player.AddScore(4);
        Engine.Run(10);
        int levelsInFirstGame = GameState.instance.Level;
        int completions = AppsFlyer.events.Count(e => e.name == "af_gameComplete");
        EnemyReachesPlayer();
        Engine.Run(7);
        Assert.Equal("GameOver", Top);
        Assert.Equal(completions + 1, AppsFlyer.events.Count(e => e.name == "af_gameComplete"));
        Assert.Equal("YOUR_GAMEOVER_SCENE_ID", TGSDK.shown.Last());
        Assert.Equal("4", Named("This Score").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("4", Find<GameOver>().Best_Score.text);
        Assert.Contains("4", SaveText.Split('\n')[3]);

        // Again keeps GameOver on top for a second before Loadout; the new game starts at score 0,
        // reaches the same level in ten quiet seconds and adds no completion event.
        Do("click again", "wait 1");
        Assert.Equal("GameOver", Top);
        Do("wait 0.3");
        Assert.Equal("Loadout", Top);
        Assert.NotNull(shield);
        Do("hold");
        Assert.True(RunUntil(() => Top == "Game", 8));
        Do("release");
        Assert.Equal(0, player.score);
        Quiet();
        Engine.Run(10);
        Assert.Equal(levelsInFirstGame, GameState.instance.Level);
        Assert.Equal(completions + 1, AppsFlyer.events.Count(e => e.name == "af_gameComplete"));
    }
}
