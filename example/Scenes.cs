// The host's part of the scenes: what Unity's scene files would hold, built in code from the game's own
// components. Values are the inspector's; nothing here plays the game.
using System.Linq;
using PigeonCoopToolkit.Effects.Trails;
using Together;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code. Register hands BuildGame and BuildStore to
/// Engine.RegisterScene under scene numbers 0 and 1, and Program starts scene 0. Fields are filled
/// with literal inspector values, and no game logic runs here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The player's centre, shared by several builders. The enemy parent, the sensor and the
    /// characters manager sit on it, and the two start stones sit 250 to each side of it: the left
    /// at (500, 1000, 0) and the right at (1000, 1000, 0).
    /// </summary>
    public static readonly Vector3 PlayerPos = new Vector3(750, 1000, 0);

    /// <summary>Registers scene 0 (the game) and scene 1 (the store), and sets the screen and platform.</summary>
    public static void Register(string dataPath)
    {
        // A portrait screen of 1080 by 1920 is what the game's code reads back from Screen.
        Screen.width = 1080;
        Screen.height = 1920;
        Application.platform = RuntimePlatform.Android;
        // Any value other than NotReachable makes the TGSDK stub's online check true, so PreloadAd
        // succeeds and ShowAd can play.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Points the game's persistent data at the folder Program created from its argument or
        // from the default save folder.
        Application.persistentDataPath = dataPath;
        // The revive placement is the rewarded one.
        TGSDK.rewardedScenes.Add("YOUR_SCENE_ID");
        Engine.RegisterScene(0, BuildGame);
        Engine.RegisterScene(1, BuildStore);
    }

    /// <summary>
    /// Builds one named object. The parent is set first, and pos then sets transform.position, the
    /// world position. The tag comes next, and the object is made inactive only after all of these
    /// are set. Null arguments leave the defaults: no parent, origin position, no tag.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3? pos = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        if (pos != null) go.transform.position = pos.Value;
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a component of type T to the object and returns it, so fields can be set on the result
    /// at once.
    /// </summary>
    static T With<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// A Text on its own child object, named after the label. Program's Screen prints these as
    /// "name: text" whenever their object is active in the hierarchy.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var t = With<Text>(Obj(name, parent));
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every collider in the scene is a circle; this sets its radius. The radius is 40 for the core
    /// and the stones, 500 for the sensor, 30 for shields, props and coins, and 20 for enemies.
    /// </summary>
    static CircleCollider2D Circle(GameObject go, float radius)
    {
        var c = With<CircleCollider2D>(go);
        c.radius = radius;
        return c;
    }

    /// <summary>
    /// Effect prefabs get no components here; they are only assigned to the fields of the player,
    /// enemies, props, coins and stones.
    /// </summary>
    static GameObject Blank(string name) => Engine.Prefab(name);

    static void BuildGame()
    {
        // Tagged MainCamera, the tag Unity's Camera.main looks for.
        var cam = Obj("Main Camera", tag: "MainCamera");
        With<Camera>(cam);
        With<CameraSize>(cam);
        With<FixedFrame>(cam);

        // Parent of the enemy, prop, coin, shield and broken-stone holders. GameState and GameOver
        // both get this object as GameView.
        var gameView = Obj("GameView", tag: StringManager.Tag_GameView);
        var enemyParent = Obj("EnemyParent", gameView.transform, PlayerPos);
        var propsParent = Obj("Props", gameView.transform).transform;
        var coinsParent = Obj("Coins", gameView.transform).transform;
        var shieldParent = Obj("ShieldParent", gameView.transform).transform;
        var stonesParent = Obj("BrokenStones", gameView.transform).transform;

        var hitFx = Blank("hit");
        var itemFx = Blank("item");
        var coinFx = Blank("coin fx");
        var brokenStone = Blank("broken stone");
        var gameOverFx = Blank("game over");

        // Canvases, all off at load.
        var guide = Obj("GuideCanvas", active: false);
        var guideCanvas = With<Canvas>(guide);
        var guideAnim = With<Animator>(guide);
        Label("Guide", guide.transform, "Tap to start");

        var load = Obj("LoadoutCanvas", active: false);
        var loadCanvas = With<Canvas>(load);
        var loadAnim = With<Animator>(load);
        var loadCoins = Label("Coins", load.transform);
        var loadBest = Label("Best", load.transform);
        var tapToStart = Obj("TapToStart", load.transform);
        Label("Hint", tapToStart.transform, "Swing the shield onto both stones");
        var decoration = Obj("DecorationPopup", load.transform, active: false);
        var sliderGo = Obj("HoldSlider", load.transform);
        var slider = With<Slider>(sliderGo);
        // The hold slider runs from 90 to 450. Screen prints its value rounded to a whole number.
        slider.minValue = 90;
        slider.maxValue = 450;
        With<HoldSlider>(sliderGo);
        var icons = With<controlRADSShow>(Obj("VibrateIcons", load.transform));
        icons.Vibrate_obj = Obj("Vibrate on", icons.transform);
        icons.No_Vibrate_obj = Obj("Vibrate off", icons.transform);
        // One start stone. It is placed at PlayerPos shifted by dx and given an Image, which
        // Loadout later receives as leftstone or rightstone. It also gets the broken-stone prefab
        // and the BrokenStones parent, and a 40-radius circle.
        StartGameTrig Stone(string name, float dx)
        {
            var stone = Obj(name, load.transform, PlayerPos + new Vector3(dx, 0, 0));
            var trig = With<StartGameTrig>(stone);
            trig.img = With<Image>(stone);
            trig.StartStonePF = brokenStone;
            trig.StartStoneTrans = stonesParent;
            Circle(stone, 40);
            return trig;
        }
        // Loadout reads these stones' colliders through GetComponent<Collider2D>. This finds the
        // CircleCollider2D that Stone added, because that class derives from Collider2D.
        var left = Stone("LeftStone", -250);
        var right = Stone("RightStone", 250);

        var game = Obj("GameCanvas", active: false);
        var gameCanvas = With<Canvas>(game);
        var score = Label("Score", game.transform);
        var gameBest = Label("Best", game.transform);
        var comboFx = Obj("ComboFx", game.transform, active: false);
        With<Animator>(comboFx);
        // The combo Text is nested two levels down, in ComboScale under ComboFx. ComboFx starts
        // inactive, so Screen skips the Combo label until ComboFx is switched on.
        var comboText = Label("Combo", Obj("ComboScale", comboFx.transform).transform);
        var comboBar = Obj("ComboBar", game.transform, active: false);
        With<Animator>(comboBar);
        var planet = With<Animator>(Obj("PlanetFx", game.transform));
        var tapArea = Obj("TapArea", game.transform, active: false);
        Label("TapHint", tapArea.transform, "Tap to go on");
        var deathPopup = Obj("DeathPopup", game.transform, active: false);
        With<controlShow>(deathPopup);
        Label("ReviveHint", deathPopup.transform, "Watch an ad to revive?");

        var over = Obj("GameOverCanvas", active: false);
        var overCanvas = With<Canvas>(over);
        var overAnim = With<Animator>(over);
        var overText = Label("GameOver", over.transform, "Game Over");
        var overBest = Label("Best", over.transform);
        var thisScore = Label("This Score", over.transform);

        // The player and the sensor that hears enemies coming.
        var core = Obj("core", pos: PlayerPos, tag: StringManager.Tag_Player);
        var player = With<Player>(core);
        With<Animator>(core);
        Circle(core, 40);
        player.GameOver_Fx = gameOverFx;
        player.Combo_Bar = comboBar;
        // The sensor is a child of the core at the same point. Its 500 radius reaches far beyond
        // the core's own 40.
        var sensor = Obj("EnemySensor", core.transform, PlayerPos);
        With<EnemSound>(sensor);
        Circle(sensor, 500);

        // The shield prefab: an untagged root holding the tagged shield and its two contrails.
        var around = Engine.Prefab("around");
        // Only this child carries the shield tag; the "around" root does not. The shield holds the
        // rotation, the body, the collider and both trails, each of which RotateAround receives by
        // field.
        var shield = Obj("shield", around.transform, tag: StringManager.Tag_Shield);
        var rotate = With<RotateAround>(shield);
        rotate.OffsetSpeed = 150;
        With<Rigidbody2D>(shield);
        Circle(shield, 30);
        With<Animator>(shield);
        rotate.Normal_Contrail = Obj("Normal_Contrail", shield.transform);
        rotate.Normal_st = With<SmoothTrail>(rotate.Normal_Contrail);
        rotate.Combos_Contrail = Obj("Combos_Contrail", shield.transform);
        rotate.Combos_st = With<SmoothTrail>(rotate.Combos_Contrail);

        // The enemies, in EnemyAbs.MoveMode order.
        var clips = new[] { new AudioClip { name = "rotate" }, new AudioClip { name = "combo" } };
        // The order must match EnemyAbs.MoveMode, since GameState receives the prefabs as an array
        // in this order.
        var kinds = new[] { typeof(StraightEnemy), typeof(CurveEnemy), typeof(FoldEnemy), typeof(BackAndForwardEnemy),
            typeof(FadeInEnemy), typeof(AcceleratedEnemy), typeof(ComplexStraightEnemy), typeof(FadeOutEnemy), typeof(SprialEnemy) };
        var enemies = kinds.Select(kind =>
        {
            var arrow = Engine.Prefab("arrow");
            arrow.tag = StringManager.Tag_Enemy;
            ((EnemyAbs)arrow.AddComponent(kind)).Hit_Fx = hitFx;
            With<Rigidbody2D>(arrow);
            Circle(arrow, 20);
            With<AudioSource>(arrow);
            // All nine enemy prefabs share one clips array, holding "rotate" then "combo".
            With<MusicManager>(arrow).RotateAudio = clips;
            // Only FadeOutEnemy gets an Animator and a child trail.
            if (kind == typeof(FadeOutEnemy))
            {
                With<Animator>(arrow);
                With<SmoothTrail>(Obj("trail", arrow.transform));
            }
            return arrow;
        }).ToArray();

        var prop = Engine.Prefab("props");
        prop.tag = StringManager.Tag_Props;
        With<SpeedAddProps>(prop).Get_Item_Fx = itemFx;
        Circle(prop, 30);

        var coin = Engine.Prefab("coin");
        coin.tag = StringManager.Tag_Coins;
        var coinProps = With<ConisProps>(coin);
        coinProps.Coins_Fx = coinFx;
        coinProps.downspeed = 100;
        With<Rigidbody2D>(coin);
        Circle(coin, 30);

        // The states, GameGuide first.
        var managerGo = Obj("GameManager");
        var guideState = With<GameGuide>(managerGo);
        guideState.shieldPF = around;
        guideState.shieldParent = shieldParent;
        guideState.guide = guideCanvas;
        guideState.guideanim = guideAnim;

        var loadout = With<Loadout>(managerGo);
        loadout.game = gameCanvas;
        loadout.load = loadCanvas;
        loadout.gameover = overCanvas;
        loadout.CoinsText = loadCoins;
        loadout.BestScoreText = loadBest;
        loadout.DecorationPopup = decoration;
        loadout.shieldPF = around;
        loadout.shieldParent = shieldParent;
        loadout.anim = loadAnim;
        loadout.TapToStart = tapToStart;
        loadout.LeftTrig = left.GetComponent<Collider2D>();
        loadout.RightTrig = right.GetComponent<Collider2D>();
        loadout.leftstone = left.img;
        loadout.rightstone = right.img;

        var gameState = With<GameState>(managerGo);
        gameState.gamecanv = gameCanvas;
        gameState.loadoutcanv = loadCanvas;
        gameState.gameovercanv = overCanvas;
        gameState.GameView = gameView;
        gameState.EnemyPrefabs = enemies;
        gameState.shieldPF = around;
        gameState.addSpeedProps = prop;
        gameState.PropsParent = propsParent;
        gameState.EnemyParent = enemyParent;
        gameState.shieldParent = shieldParent;
        gameState.Combo_Fx = comboFx;
        gameState.ComboText = comboText;
        gameState.Combo_Bar = comboBar;
        gameState.planet_Fx = planet;
        gameState.scoreText = score;
        gameState.BestScoreText = gameBest;
        gameState.CoinsPF = coin;
        gameState.CoinsPF_Parent = coinsParent;
        gameState.TapArea = tapArea;
        gameState.DeathPopup = deathPopup;
        gameState.PF_R = 1000;

        var gameOver = With<GameOver>(managerGo);
        gameOver.gameover = overCanvas;
        gameOver.game = gameCanvas;
        gameOver.loadout = loadCanvas;
        gameOver.GameView = gameView;
        gameOver.OverText = overText;
        gameOver.player = player;
        gameOver.Best_Score = overBest;
        gameOver.This_Score = thisScore;
        gameOver.anim = overAnim;

        // The order is guide, loadout, game, then game over. SwitchState finds a state by its
        // GetName, so only the first entry's position matters to GameManager.
        With<GameManager>(managerGo).states = new AState[] { guideState, loadout, gameState, gameOver };

        // Services.
        With<YoMob>(Obj("YoMob"));
        With<MAppsFlyer>(Obj("MAppsFlyer"));
        // The purchase wait object starts inactive.
        With<GooglePlayPay>(Obj("GooglePlayPay")).waitGameObject = Obj("PurchaseWait", active: false);
        var audio = Obj("AudioManager");
        // The button sound plays through an AudioSource on the same object, which DontDestroy also
        // sits on.
        With<AudioManager>(audio).button_Audio = With<AudioSource>(audio);
        With<DontDestroy>(audio);

        var characters = With<CharactersManager>(Obj("CharactersManager", pos: PlayerPos));
        characters.characters = Shields(characters.transform);
    }

    /// <summary>
    /// One cost per shield, and the array's length sets the number of shields built. Shield 1 costs
    /// 0, Shield 2 costs 5 and Shield 3 costs 10.
    /// </summary>
    static readonly int[] ShieldCosts = { 0, 5, 10 };

    /// <summary>
    /// Range(1, 3) yields 1, 2 and 3, so shield i takes ShieldCosts[i - 1]. Each call builds new
    /// objects, so the game scene and the store scene each hold their own set.
    /// </summary>
    static Characters[] Shields(Transform parent) => Enumerable.Range(1, ShieldCosts.Length).Select(i =>
    {
        var c = With<Characters>(Obj("Shield " + i, parent));
        c.characterName = "Shield " + i;
        c.CoinsCost = ShieldCosts[i - 1];
        return c;
    }).ToArray();

    /// <summary>
    /// Scene 1 is built active, and Program's Screen reports its state as "scene 1" instead of
    /// asking GameManager.
    /// </summary>
    static void BuildStore()
    {
        var canvas = Obj("StoreCanvas");
        With<Canvas>(canvas);
        var store = With<StoreManager>(Obj("StoreManager", canvas.transform));
        store.coinsText = Label("Coins", canvas.transform);
        // Program's "buy n" command passes n straight to BuyCharacters.
        store.character = Shields(Obj("Shields", canvas.transform).transform);
        // One cost label per shield, in the same order as store.character. Each is named after its
        // shield object, for example "Shield 2 cost".
        store.characterConisCost = store.character.Select(c => Label(c.name + " cost", canvas.transform)).ToArray();
    }
}
