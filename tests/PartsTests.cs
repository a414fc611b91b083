/*
 * Drives game parts that the start's screens do not reach by themselves: enemy movement, the save
 * file, the object pool, the start's managers, small effect helpers and the trail demo scripts.
 * Enemy tests set their objects on a ring around the player and judge each path by its sideways
 * distance from the straight line to the player. Each test begins in the game the GameTest
 * constructor started, builds what it needs and steps the engine by seconds of game time.
 */
using System.IO;
using System.Linq;
using PigeonCoopToolkit.Effects.Trails;
using PigeonCoopToolkit.Utillities;
using UnityEngine;
using Xunit;

/// <summary>J7 and J18–J21: parts that no screen of the start drives on its own.</summary>
public class PartsTests : GameTest
{
    /// <summary>
    /// Point i of n spaced evenly on a circle of radius r around the player, turning from +x toward
    /// +y; i = 1, n = 4, r = 600 gives the point 600 straight above the player.
    /// </summary>
    static Vector3 OnRing(int i, int n, float r)
    {
        float a = 2 * Mathf.PI * i / n;
        return Scenes.PlayerPos + new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0) * r;
    }

    static GameObject Place(GameObject go, Vector3 at)
    {
        go.transform.position = at;
        go.transform.SetParent(GameState.instance.EnemyParent.transform);
        return go;
    }

    /// <summary>
    /// Crossing the unit direction toward the player with p − from keeps only the sideways part, so
    /// a point 3 units beside that line gives 3 however far along it lies.
    /// </summary>
    static float Off(Vector3 from, Vector3 p)
    {
        Vector3 line = (Scenes.PlayerPos - from).normalized;
        return Vector3.Cross(line, p - from).magnitude;
    }

    [Fact]
    public void J7_EveryEnemyKindFliesAtThePlayerInItsOwnPattern()
    {
        ToGame();
        Quiet();
        Engine.Run(2);
        // Prefab i is given move mode i, so prefabs must be listed in the enum's order; ten slots
        // on a 900 ring keep the kinds apart.
        var kinds = GameState.instance.EnemyPrefabs.Select((p, i) =>
        {
            var enemy = Object.Instantiate(p);
            enemy.GetComponent<EnemyAbs>().SetStartMoveMode((EnemyAbs.MoveMode)i);
            return Place(enemy, OnRing(i, 10, 900));
        }).ToList();
        var still = new GameObject("arrow") { tag = StringManager.Tag_Enemy };
        still.AddComponent<Rigidbody2D>();
        still.AddComponent<CircleCollider2D>().radius = 20;
        still.AddComponent<AudioSource>();
        still.AddComponent<NoMoveEnemy>().Hit_Fx = GameState.instance.EnemyPrefabs[0].GetComponent<EnemyAbs>().Hit_Fx;
        kinds.Add(Place(still, OnRing(9, 10, 900)));
        var from = kinds.Select(k => k.transform.position).ToList();
        Engine.Run(1);
        // Every kind starts 900 away, so being nearer than 800 after one second means each has
        // closed at least 100 units.
        for (int i = 0; i < kinds.Count; i++)
            Assert.True(Vector3.Distance(kinds[i].transform.position, Scenes.PlayerPos) < 800, kinds[i].GetComponent<EnemyAbs>().GetType().Name);
        Vector3 Velocity(EnemyAbs.MoveMode m) => kinds[(int)m].GetComponent<Rigidbody2D>().velocity;
        // Kinds 0, 4, 7 and 9 stay within one unit of their line to the player, while 1 and 8
        // stray more than 20 from it.
        foreach (int straight in new[] { 0, 4, 7, 9 })
            Assert.True(Off(from[straight], kinds[straight].transform.position) < 1);
        Assert.True(Off(from[1], kinds[1].transform.position) > 20);
        Assert.True(Off(from[8], kinds[8].transform.position) > 20);
        Assert.True(Velocity(EnemyAbs.MoveMode.Accelerated).magnitude > 450);
        // These two would reach the player first.
        Object.Destroy(kinds[(int)EnemyAbs.MoveMode.Accelerated]);
        Object.Destroy(kinds[(int)EnemyAbs.MoveMode.Curve]);
        Engine.Run(0.7f);
        Assert.InRange(Vector3.Angle(Velocity(EnemyAbs.MoveMode.Fold), Scenes.PlayerPos - from[2]), 29, 31);
        Engine.Run(0.7f);
        Assert.True(Velocity(EnemyAbs.MoveMode.ComplexStraight).magnitude < 1.01f);
        Assert.False(player.isdead);
    }

    [Fact]
    public void J7_ArrowMoveFliesTheNineModesInOneClass()
    {
        ToGame();
        Quiet();
        Engine.Run(2);
        // One bare ArrowMove per mode, Straight at speed 50 and the rest at 300, spread evenly on
        // the same 900 ring.
        var modes = (ArrowMove.MoveMode[])System.Enum.GetValues(typeof(ArrowMove.MoveMode));
        var arrows = modes.Select((m, i) =>
        {
            var go = new GameObject("arrow") { tag = StringManager.Tag_Enemy };
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 20;
            var arrow = go.AddComponent<ArrowMove>();
            arrow.StartMmode = m;
            arrow.Initial_speed = m == ArrowMove.MoveMode.Straight ? 50 : 300;
            return Place(go, OnRing(i, modes.Length, 900));
        }).ToList();
        var from = arrows.Select(a => a.transform.position).ToList();
        int count = GameState.instance.EnemyNum;
        Engine.Run(1);
        for (int i = 0; i < arrows.Count; i++)
            Assert.True(Vector3.Distance(from[i], arrows[i].transform.position) > 40, modes[i].ToString());
        // 850 is the 900 start less one second at speed 50, so the first mode moves straight at
        // its set speed.
        Assert.Equal(850, Vector3.Distance(arrows[0].transform.position, Scenes.PlayerPos), 0);
        Assert.True(Off(from[1], arrows[1].transform.position) > 20);
        // With the others destroyed, the first arrow is gone within 5.1 more seconds and the enemy
        // count ends one below its value before the run.
        foreach (var a in arrows.Skip(1)) Object.Destroy(a);
        Engine.Run(5.1f);
        Assert.True(arrows[0] == null);
        Assert.Equal(count - 1, GameState.instance.EnemyNum);
    }

    [Fact]
    public void J18_TheSaveKeepsDefaultsScoresCoinsAndIsDroppedWhenBroken()
    {
        string file = Path.Combine(dir, "save.json");
        // A fresh save has no energy, the first character and theme, sound and vibration on, one
        // owned item of each kind and a score list of just 0.
        var p = PlayerJson.Instance;
        Assert.Equal(0, p.energy);
        Assert.Equal(0, p.usedCharacter);
        Assert.Equal(0, p.usedTheme);
        Assert.True(p.isOpenVolume());
        Assert.True(p.isOpenVibrate());
        Assert.Equal(new[] { "Shield 1" }, p.characters);
        Assert.Equal(new[] { "theme 1" }, p.themes);
        Assert.Equal(new[] { 0 }, p.scoreList);

        // Save writes the changed values, which are then overwritten in memory; Read brings the
        // saved ones back.
        p.AddEnergy(5);
        p.usedCharacter = 2;
        p.CloseVibrate();
        // Scores are kept once each: inserting 3, 9 and 3 into [0] gives [0, 3, 9], with 9 as the
        // best.
        p.InsertScore(3);
        p.InsertScore(9);
        p.InsertScore(3);
        p.Save();
        p.energy = 0;
        p.usedCharacter = 0;
        p.OpenVibrate();
        p.Read();
        Assert.Equal(5, p.energy);
        Assert.Equal(2, p.usedCharacter);
        Assert.False(p.isOpenVibrate());
        Assert.Equal(new[] { 0, 3, 9 }, p.scoreList);
        Assert.Equal(9, p.GetBestScore());

        // isEnoughEnergy both checks and spends: asking 6 of 5 fails and spends nothing, asking 5
        // succeeds and leaves 0.
        Assert.False(p.isEnoughEnergy(6));
        Assert.Equal(5, p.energy);
        Assert.True(p.isEnoughEnergy(5));
        Assert.Equal(0, p.energy);

        // Read deletes a file it cannot parse, and Create writes a new one holding the defaults.
        File.WriteAllText(file, "not json\n");
        p.Read();
        Assert.False(File.Exists(file));
        PlayerJson.Create();
        Assert.True(File.Exists(file));
        Assert.Equal(new[] { "Shield 1" }, PlayerJson.Instance.characters);
    }

    [Fact]
    public void J19_ThePoolHandsOutTakesBackAndReleasesObjectsOnTheSpawnRing()
    {
        // The first enemy prefab is registered under the path arrow; an empty or unknown path
        // makes CreateObj return null.
        Resources.Register("arrow", GameState.instance.EnemyPrefabs[0]);
        Assert.Null(GameObjData.CreateObj(""));
        Assert.Null(GameObjData.CreateObj("missing"));
        // The pool fills itself at construction with three inactive objects named arrow0, under
        // the enemy parent and about 300 from the player.
        var pool = new TObjPool<GameObjData>(3, GameObjData.CreateObj, GameObjData.ReleaseObj, "arrow");
        var made = Engine.SceneObjects().Where(g => g.name == "arrow0").ToList();
        Assert.Equal(3, made.Count);
        Assert.All(made, g =>
        {
            Assert.False(g.activeSelf);
            Assert.Same(GameState.instance.EnemyParent.transform, g.transform.parent);
            Assert.Equal(300, Vector3.Distance(g.transform.position, Scenes.PlayerPos), 1);
        });
        // Taking one out makes one active and giving it back makes none; a deleted object is gone
        // after the next frame.
        var a = pool.GetOneActivedGameObj();
        Assert.Equal(1, pool.GetActiveObjCount());
        Assert.True(pool.Obj_ActiveToInActive(a));
        Assert.Equal(0, pool.GetActiveObjCount());
        Assert.True(pool.DeleteOneGameObj(a));
        Engine.Frame();
        Assert.True(a.gameObject == null);
        // Release removes every pooled object once a frame has run, and a pool built with size 0
        // still hands out a live object.
        pool.Release();
        Engine.Frame();
        Assert.Empty(Engine.SceneObjects().Where(g => g.name == "arrow0"));
        var empty = new TObjPool<GameObjData>(0, GameObjData.CreateObj, GameObjData.ReleaseObj, "arrow");
        Assert.NotNull(empty.GetOneActivedGameObj().gameObject);
    }

    [Fact]
    public void J20_TheStartsHelpers()
    {
        Assert.Equal(96.43f, Camera.main.orthographicSize, 2);
        Assert.Equal(60, Application.targetFrameRate);

        var characters = CharactersManager.instance;
        // SetupCharacter turns on only the given index; with three characters, index 5 turns all
        // off and GetCharacter(3) gives null.
        characters.SetupCharacter(1);
        Assert.Equal(new[] { false, true, false }, characters.characters.Select(c => c.gameObject.activeSelf));
        characters.SetupCharacter(5);
        Assert.All(characters.characters, c => Assert.False(c.gameObject.activeSelf));
        Assert.Equal("Shield 3", characters.GetCharacter(2).name);
        Assert.Null(characters.GetCharacter(3));

        var audio = AudioManager.instance;
        audio.PlayButtonAudio();
        Assert.True(audio.button_Audio.isPlaying);
        // Visiting the store and closing it returns to scene 0 with the same AudioManager and only
        // one object of that name.
        Do("tap", "wait 1", "click store", "click close", "wait 0.3");
        Assert.Equal(0, Engine.scene);
        Assert.Same(audio, AudioManager.instance);
        Assert.Single(Engine.SceneObjects().Where(g => g.name == "AudioManager"));

        // With the stones off, an enemy placed 600 above the player is renamed InEnemy within two
        // seconds and plays its sound.
        Find<Loadout>().LeftTrig.enabled = Find<Loadout>().RightTrig.enabled = false;
        var enemy = Place(Object.Instantiate(GameState.instance.EnemyPrefabs[0]), OnRing(1, 4, 600));
        Assert.True(RunUntil(() => enemy.name == "InEnemy", 2));
        Assert.True(enemy.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void J20_SmallHelpers()
    {
        var go = new GameObject("helpers");
        var src = go.AddComponent<AudioSource>();
        var pitch = go.AddComponent<PitchShifter>();
        pitch.pitchRange = new Range { Min = 1.5f, Max = 2 };
        pitch.src = src;
        var spring = go.AddComponent<ScaleSpring>();
        spring.speed = 10;
        spring.scale = 50;
        go.AddComponent<DestroyAfterTime>().lifetime = 0.5f;
        // Within 0.2 seconds the pitch lies in 1.5..2 and the spring has moved the scale off one;
        // the 0.5 second lifetime leaves the object at 0.4 and removes it by 0.6.
        Engine.Run(0.2f);
        Assert.True(pitch.pitchRange.WithinRange(src.pitch));
        Assert.NotEqual(Vector3.one, go.transform.localScale);
        Engine.Run(0.2f);
        Assert.True(go != null);
        Engine.Run(0.2f);
        Assert.True(go == null);

        var theme = new GameObject("theme").AddComponent<Theme>();
        theme.themes = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        PlayerJson.Instance.usedTheme = 1;
        theme.SetupThemes();
        Assert.Equal(new[] { false, true, false }, theme.themes.Select(t => t.activeSelf));

        Gizmos.lines.Clear();
        // A radius 2 circle in 8 segments draws 8 lines, each starting 2 from the centre; the
        // arrow adds 3 more, the first ending at Vector3.right.
        GizmosExtra.GizmosDrawCircle(Vector3.zero, Vector3.forward, 2, 8);
        Assert.Equal(8, Gizmos.lines.Count);
        Assert.All(Gizmos.lines, l => Assert.Equal(2, l.from.magnitude, 3));
        GizmosExtra.GizmosDrawArrow(Vector3.zero, Vector3.right, 1);
        Assert.Equal(11, Gizmos.lines.Count);
        Assert.Equal(Vector3.right, Gizmos.lines[8].to);

        logdata.Init("out", "stack").Show();
        Assert.Equal(new[] { "out", "stack" }, GUILayout.labels.TakeLast(2));
    }

    [Fact]
    public void J21_TrailDemoScripts()
    {
        // With the mouse held at screen point (640, 960) the follower sits at that point's world
        // position 0.31 in front of the camera and its trail emits until release.
        var follower = new GameObject("follower").AddComponent<MouseFollower>();
        var trail = new GameObject("trail").AddComponent<SmoothTrail>();
        follower.Trails.Add(trail);
        trail.transform.SetParent(follower.transform);
        Input.mousePosition = new Vector3(640, 960, 0);
        Do("hold", "wait 0.1");
        Assert.True(trail.Emit);
        Assert.NotEmpty(trail.Points);
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(640, 960, 0.31f)), follower.transform.position);
        Do("release");
        Assert.False(trail.Emit);

        // Key A moves the tank 10 along +x and D moves it back, and with trail translation on, the
        // trail's oldest point shifts by the same 10.
        var tank = new GameObject("tank").AddComponent<TankTranslator>();
        tank.TranslateDistance = 10;
        tank.TrailTranslationEnabled = true;
        var tankTrail = new GameObject("tank trail").AddComponent<SmoothTrail>();
        tankTrail.transform.SetParent(tank.transform);
        Engine.Run(0.1f);
        Vector3 oldest = tankTrail.Points[0];
        Do("hold A", "release A");
        Assert.Equal(new Vector3(10, 0, 0), tank.transform.position);
        Assert.Equal(oldest + new Vector3(10, 0, 0), tankTrail.Points[0]);
        Do("hold D", "release D");
        Assert.Equal(Vector3.zero, tank.transform.position);

        var shell = Engine.Prefab("shell").AddComponent<TankProjectile>();
        shell.Speed = 100;
        shell.Lifetime = 1;
        var gun = new GameObject("gun");
        gun.AddComponent<Animation>().length = 0.5f;
        var weapon = gun.AddComponent<TankWeaponController>();
        weapon.ProjectilePrefab = shell;
        weapon.Nozzle = gun.transform;
        // Two quick presses give only one shell; after 0.5 seconds, the length of the gun's
        // animation, a third press fires again.
        Do("hold Space", "release Space", "hold Space", "release Space");
        Assert.Single(Engine.SceneObjects().Where(g => g.name == "shell(Clone)"));
        Do("wait 0.5", "hold Space", "release Space");
        var shots = Engine.SceneObjects().Where(g => g.name == "shell(Clone)").ToList();
        Assert.Equal(2, shots.Count);
        // At speed 100 the first shell is past z 40 after about half a second, and its one second
        // lifetime removes it 0.6 seconds later.
        Assert.True(shots[0].transform.position.z > 40);
        Do("wait 0.6");
        Assert.True(shots[0] == null);

        var fps = new GameObject("fps").AddComponent<FPSController>();
        fps.CamAnimator = fps.gameObject.AddComponent<Animator>();
        fps.WeaponAnimator = new GameObject("weapon").AddComponent<Animator>();
        fps.moveSpeed = 60;
        // Moving forward at speed 60 for 0.5 seconds covers about 30, so z lands in 30..33, while
        // W sets Running and Space sets Fire on the animators.
        Do("hold W", "hold Space", "wait 0.5");
        Assert.True(fps.CamAnimator.GetBool("Running"));
        Assert.True(fps.WeaponAnimator.GetBool("Fire"));
        Assert.InRange(fps.transform.position.z, 30, 33);
        Do("release W", "release Space");
        Assert.False(fps.CamAnimator.GetBool("Running"));

        var plume = new GameObject("plume").AddComponent<SmokePlume>();
        // ConstForce speed 5 gives the plume a force of (0, 0, 5), and half a second carries its
        // first point past z 1.
        plume.gameObject.AddComponent<ConstForce>().speed = 5;
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0, 0, 5), plume.ConstantForce);
        Assert.True(plume.Points[0].z > 1);
    }
}
