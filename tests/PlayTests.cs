/*
 * Drives the start scene through scripted taps, clicks and simulated time, then checks settings,
 * enemy waves, shield deflections, combos, pickups and pause against the save text and the scene's
 * objects. Most game tests first call ToGame, Quiet and KeepWideOrbit, then place an enemy at the
 * shield or at the player and run the engine until a condition holds or a time limit passes.
 * NextWave is the shared helper for wave tests: it clears the board, lets exactly one wave spawn,
 * then blocks further waves by raising EnemyNum.
 */
using System.Collections.Generic;
using System.Linq;
using TapticPlugin;
using UnityEngine;
using Xunit;

/// <summary>J5, J6, J8–J10 and J14: what happens in a game, in the start's scene.</summary>
public class PlayTests : GameTest
{
    [Fact]
    public void J5_SettingsFlipSaveAtOnceAndSilenceTheVibrations()
    {
        Do("tap", "wait 1");
        Assert.True(Named("Vibrate on").activeSelf);
        // Clicking vibrate and then volume writes both settings as 0 into the save text at once,
        // and the vibrate toggle swaps which of its two objects is active.
        Do("click vibrate", "click volume");
        Assert.Contains("\"volume\":0,\"vibrate\":0", SaveText);
        Assert.False(Named("Vibrate on").activeSelf);
        Assert.True(Named("Vibrate off").activeSelf);

        ToGame();
        Quiet();
        KeepWideOrbit();
        // With vibration off, neither a shield deflection nor an enemy reaching the player may
        // raise these two counters.
        int impacts = TapticManager.impacts, vibrations = Handheld.vibrations;
        EnemyAtShield();
        Assert.True(RunUntil(() => player.score == 1, 1));
        Engine.Run(0.1f);
        EnemyReachesPlayer();
        Engine.Frame();
        Assert.Equal(impacts, TapticManager.impacts);
        Assert.Equal(vibrations, Handheld.vibrations);

        // Clicking vibrate again turns it back on, and the save text shows 1 straight away.
        Do("click vibrate");
        Assert.Contains("\"vibrate\":1", SaveText);
    }

    [Fact]
    public void J6_WavesComeOnTheRingEveryLevelTime()
    {
        ToGame();
        var first = GameObject.FindGameObjectsWithTag(StringManager.Tag_Enemy);
        Assert.Single(first);
        Assert.IsType<StraightEnemy>(first[0].GetComponent<EnemyAbs>());
        // The first enemy spawns on a ring about 900 to 1000.5 units from the player.
        Assert.InRange(Vector3.Distance(first[0].transform.position, Scenes.PlayerPos), 900, 1000.5f);
        Object.Destroy(first[0]);
        // After the first enemy is gone, nothing spawns by 3.6 seconds and one enemy exists by 3.9
        // seconds, so the next wave lands in that 0.3-second gap.
        Engine.Run(3.6f);
        Assert.Equal(0, Enemies);
        Engine.Run(0.3f);
        Assert.Equal(1, Enemies);
        // At MaxEnemy×3 spawned, waves wait.
        GameState.instance.EnemyNum = GameState.instance.MaxEnemy * 3;
        // With EnemyNum at the cap, 3.8 more seconds pass and the count stays at 1.
        Engine.Run(3.8f);
        Assert.Equal(1, Enemies);
    }

    static List<GameObject> NextWave()
    {
        // Object.Destroy only takes effect at the end of a frame, so one frame is run before
        // waiting for the new wave.
        foreach (var e in GameObject.FindGameObjectsWithTag(StringManager.Tag_Enemy)) Object.Destroy(e);
        Engine.Frame();
        // EnemyNum is reset to 0 so the MaxEnemy×3 cap can't hold the wave back, and afterwards it
        // is set to 1000 so no second wave joins while the test inspects this one.
        GameState.instance.EnemyNum = 0;
        Assert.True(RunUntil(() => Enemies > 0, 4));
        GameState.instance.EnemyNum = 1000;
        return GameObject.FindGameObjectsWithTag(StringManager.Tag_Enemy).ToList();
    }

    [Fact]
    public void J6_ScoreBandsChooseTheKindsAndCounts()
    {
        ToGame();
        Quiet();
        KeepWideOrbit();
        // At score 20, four waves each bring one or two enemies, and FadeInEnemy is the only kind
        // in the union.
        player.ResetScore(20);
        var kinds = new HashSet<System.Type>();
        for (int i = 0; i < 4; i++)
        {
            var wave = NextWave();
            Assert.InRange(wave.Count, 1, 2);
            kinds.UnionWith(wave.Select(e => e.GetComponent<EnemyAbs>().GetType()));
        }
        Assert.Equal(new HashSet<System.Type> { typeof(FadeInEnemy) }, kinds);

        // Scores of 85 and 100 raise MaxEnemy to 5 and then 7; a wave has to spawn before each
        // value is checked.
        player.ResetScore(85);
        NextWave();
        Assert.Equal(5, GameState.instance.MaxEnemy);
        player.ResetScore(100);
        NextWave();
        Assert.Equal(7, GameState.instance.MaxEnemy);
    }

    [Fact]
    public void J8_TheShieldDeflectsAnEnemyAndScores()
    {
        ToGame();
        Quiet();
        KeepWideOrbit();
        int impacts = TapticManager.impacts;
        var enemy = EnemyAtShield();
        Assert.True(RunUntil(() => player.score == 1, 1));
        Assert.Equal(1, player.combo);
        Assert.NotNull(Named("hit(Clone)"));
        // A deflected enemy flies at 700 units per second, to one decimal place, in the direction
        // the shield is moving, within one degree.
        Vector3 away = enemy.GetComponent<Rigidbody2D>().velocity, along = shield.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(700, away.magnitude, 1);
        Assert.True(Vector3.Angle(away, along) < 1);
        Assert.Equal("rotate", enemy.GetComponent<AudioSource>().clip.name);
        // The taptic impact for the hit arrives within 0.05 seconds, while ComboFx stays hidden
        // after a single hit.
        Engine.Run(0.05f);
        Assert.Equal(impacts + 1, TapticManager.impacts);
        Assert.False(Named("ComboFx").activeSelf);

        // The second and third hits land 0.1 seconds apart; the third one plays the combo clip,
        // shows ComboFx with the text "3" and switches the shield animation.
        for (int hit = 2; hit <= 3; hit++)
        {
            Engine.Run(0.1f);
            var next = EnemyAtShield();
            Assert.True(RunUntil(() => player.score == hit, 1));
            if (hit == 3) Assert.Equal("combo", next.GetComponent<AudioSource>().clip.name);
        }
        Assert.True(Named("ComboFx").activeSelf);
        Assert.Equal("3", GameState.instance.ComboText.text);
        Assert.Equal("UFO_bigger_combos_001", shield.GetComponent<Animator>().playing);

        // EnemyNum is 1003 after the three placed enemies; six seconds later the first enemy has
        // been destroyed and the count is back down by three.
        Assert.Equal(1003, GameState.instance.EnemyNum);
        Engine.Run(6);
        Assert.True(enemy == null);
        Assert.Equal(1000, GameState.instance.EnemyNum);
    }

    [Fact]
    public void J9_TheComboEndsAfterTheWindow()
    {
        ToGame();
        Quiet();
        KeepWideOrbit();
        for (int hit = 1; hit <= 3; hit++)
        {
            EnemyAtShield();
            Assert.True(RunUntil(() => player.score == hit, 1));
            Engine.Run(0.1f);
        }
        // The combo survives 9 seconds after the last hit and ends by 10.5 seconds, which resets
        // the combo, the effect, the animation and OutCombo together.
        Engine.Run(9);
        Assert.Equal(3, player.combo);
        Engine.Run(1.5f);
        Assert.Equal(0, player.combo);
        Assert.False(Named("ComboFx").activeSelf);
        Assert.Equal("UFO_normal", shield.GetComponent<Animator>().playing);
        Assert.True(shield.OutCombo);
    }

    [Fact]
    public void J10_PropsAndCoinsComeEveryTenSecondsAndAreTaken()
    {
        ToGame();
        Quiet();
        var prop = Named("props(Clone)");
        var coin = Named("coin(Clone)");
        // A prop starts at y 1300, and a coin has fallen below y 1250 after one second.
        Assert.Equal(1300, prop.transform.position.y);
        Engine.Run(1);
        Assert.True(coin.transform.position.y < 1250);
        // By 10.2 seconds a second prop and a second coin have spawned.
        Engine.Run(9.2f);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag(StringManager.Tag_Props).Length);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag(StringManager.Tag_Coins).Length);

        KeepWideOrbit();
        Object.Instantiate(GameState.instance.addSpeedProps, shield.transform.position, Quaternion.identity);
        // A speed prop placed on the shield raises angleSpeed to 7.7 within half a second and
        // spawns the item effect.
        Assert.True(RunUntil(() => shield.angleSpeed > 7, 0.5f));
        Assert.Equal(7.7f, shield.angleSpeed, 3);
        Assert.NotNull(Named("item(Clone)"));

        Object.Instantiate(GameState.instance.CoinsPF, shield.transform.position, Quaternion.identity);
        // A coin placed on the shield adds one energy, which is saved at once and spawns the coin
        // effect.
        Assert.True(RunUntil(() => PlayerJson.Instance.energy == 1, 0.5f));
        Assert.Contains("\"energy\":1", SaveText);
        Assert.NotNull(Named("coin fx(Clone)"));
    }

    [Fact]
    public void J10_LoadoutShowsTheCoins()
    {
        Do("tap", "wait 1");
        Find<Loadout>().LeftTrig.enabled = Find<Loadout>().RightTrig.enabled = false;
        Object.Instantiate(GameState.instance.CoinsPF, shield.transform.position, Quaternion.identity);
        Engine.Run(0.2f);
        // Collecting one coin in the loadout screen updates CoinsText to "1" within 0.2 seconds.
        Assert.Equal("1", Find<Loadout>().CoinsText.text);
    }

    [Fact]
    public void J14_PauseStopsTimeAndSoundAndResumeRestartsThem()
    {
        ToGame();
        Do("click pause");
        // Pausing sets timeScale to 0 and pauses the AudioListener, so the shield does not move
        // during a one-second wait; resuming restores both, and the shield moves again within 0.1
        // seconds.
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Vector3 at = shield.transform.position;
        Do("wait 1");
        Assert.Equal(at, shield.transform.position);
        Do("click resume", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.NotEqual(at, shield.transform.position);
    }
}
