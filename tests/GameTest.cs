using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one world, as Unity's is: test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as example/ does, in a fresh world with its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest(bool start = true)
    {
        Directory.CreateDirectory(dir);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Util.isBackFromStore = false;
        StartGameTrig.ResetHitnum(0);
        ADTimer.ADtimer = 0;
        NewStore();
        UnityEngine.Random.InitState(7);
        Scenes.Register(dir);
        if (start)
        {
            Engine.Start(0);
            Engine.Frame();
        }
    }

    /// <summary>The store controller is static in GooglePlayPay, as it is in the game; this lets the next start make a new store.</summary>
    protected static void NewStore() =>
        typeof(GooglePlayPay).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dir, true);
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Program.Command(c);
    }

    protected static string Top => GameManager.instance.topState.GetName();
    protected static T Find<T>() where T : Component => Engine.SceneObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    protected static GameObject Named(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name);
    protected static Player player => Find<Player>();
    protected static RotateAround shield => GameObject.FindGameObjectWithTag(StringManager.Tag_Shield)?.GetComponent<RotateAround>();
    protected static int Enemies => GameObject.FindGameObjectsWithTag(StringManager.Tag_Enemy).Length;

    protected static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int n = (int)(seconds * 60); n > 0 && !done(); n--) Engine.Frame();
        return done();
    }

    /// <summary>Through the guide and both stones into the Game state, as a player does.</summary>
    protected static void ToGame()
    {
        Do("tap", "wait 1", "hold");
        Assert.True(RunUntil(() => Top == "Game", 8));
        Do("release");
    }

    /// <summary>Stops new waves and clears the field, so that a test decides what comes.</summary>
    protected static void Quiet()
    {
        GameState.instance.EnemyNum = 1000;
        foreach (var e in GameObject.FindGameObjectsWithTag(StringManager.Tag_Enemy)) UnityEngine.Object.Destroy(e);
        Engine.Frame();
    }

    /// <summary>Widens the orbit a little and keeps it there (key 1 held, mouse up).</summary>
    protected static void KeepWideOrbit()
    {
        Do("hold", "wait 0.5", "hold Alpha1", "release");
    }

    /// <summary>An enemy of the scene's prefab for the kind, placed where the shield is after the next physics step.</summary>
    protected static GameObject EnemyAtShield(EnemyAbs.MoveMode kind = EnemyAbs.MoveMode.Straight)
    {
        var prefab = GameState.instance.EnemyPrefabs[(int)kind];
        Vector3 next = shield.transform.position + (Vector3)(shield.GetComponent<Rigidbody2D>().velocity * Time.fixedDeltaTime);
        var enemy = UnityEngine.Object.Instantiate(prefab, next, Quaternion.identity);
        enemy.transform.SetParent(GameState.instance.EnemyParent.transform);
        GameState.instance.EnemyNum++;
        return enemy;
    }

    /// <summary>An enemy inside a widened orbit, 100 below the player, that reaches it within a few frames.</summary>
    protected static void EnemyReachesPlayer()
    {
        KeepWideOrbit();
        var enemy = UnityEngine.Object.Instantiate(GameState.instance.EnemyPrefabs[0], Scenes.PlayerPos + new Vector3(0, -100, 0), Quaternion.identity);
        enemy.transform.SetParent(GameState.instance.EnemyParent.transform);
        Assert.True(RunUntil(() => player.isdead, 1));
        Do("release Alpha1");
    }

    protected string SaveText => File.ReadAllText(Path.Combine(dir, "save.json"));
}
