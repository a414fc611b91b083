/*
 * Runs the in-game state. Enter shows the game canvas, finds the player and shield, resets the
 * round and starts three coroutines: enemy waves, speed props and coins. Each frame, Tick spawns a
 * wave when ToNextLevel has raised NextLevel, ends combos after a quiet spell, and handles death.
 * Death leads either to a revive, which keeps score and level, or through FailedResurrection to
 * the "GameOver" state. Exit saves the score.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using AdIndicators;
using UnityEngine.UI;
using PigeonCoopToolkit.Effects.Trails;

public class GameState : AState
{

    /// <summary>
    /// Set in Awake and read through instance, so only the most recently awakened GameState is
    /// reachable that way.
    /// </summary>
    protected static GameState s_Instance;
    public Canvas gamecanv = null;
    public Canvas loadoutcanv;
    public Canvas gameovercanv;
    public GameObject GameView = null;
    /// <summary>
    /// Indexed through EnemyPrefabsDic, so slot i must hold the prefab for the i-th MoveMode value
    /// from Enum.GetValues.
    /// </summary>
    public GameObject[] EnemyPrefabs = null;
    public GameObject shieldPF = null;
    public GameObject StartEnemy = null;
    /// <summary>
    /// Refreshed from the Enemy tag on every frame the player is alive, so on death it holds the
    /// enemies that were present on the last live frame.
    /// </summary>
    public GameObject[] Enemyslist = null;
    public GameObject addSpeedProps = null;
    public Transform PropsParent = null;
    public GameObject EnemyPrefab;
    public GameObject EnemyParent;
    public Transform shieldParent=null;
    private GameObject shieldGo;
    public Transform left_born=null;
    public Transform right_born=null;
    public Transform top_born=null;
    public Transform down_born=null;

    public GameObject Combo_Fx;//连击特效
    public Text ComboText;//连击数
    public GameObject Combo_Bar;//连击读条
    public Animator planet_Fx;//星球特效
    [Header("UI")]
    public Text scoreText;
    public Text BestScoreText;

    public Text CoinsText;
    public GameObject CoinsPF;
    public Transform CoinsPF_Parent;//金币的预制体父级

    private Player player;
    public GameObject TapArea;
    public GameObject DeathPopup = null;
    /// <summary>
    /// 难度相关
    /// </summary>
    public Dictionary<EnemyAbs.MoveMode,int> EnemyPrefabsDic = new Dictionary<EnemyAbs.MoveMode, int>();
    /// <summary>
    /// Waves stop spawning once m_EnemyNum reaches MaxEnemy * 3. ToNextLevel also stops growing
    /// Ran_max once Ran_max reaches this value. Tick raises it to 5 at score 80 and to 7 at score
    /// 100.
    /// </summary>
    public int MaxEnemy = 4;

    /// <summary>
    /// Inclusive range for the number of enemies in a wave. ToNextLevel recomputes it and
    /// RandomInitEnemyNumber draws from it.
    /// </summary>
    public int Ran_min = 1;
    public int Ran_max = 1;

    /// <summary>
    /// Highest case number RandomEnemyType may pick, so it controls how many movement modes are
    /// unlocked.
    /// </summary>
    public int Ran_Enemy_TypeNum = 1;

    /// <summary>
    /// Incremented for each spawned enemy and reset to 0 in InitGame, so it counts spawns since the
    /// last start or revive.
    /// </summary>
    protected int m_EnemyNum = 0;//当前场上敌人数量

    public int EnemyNum
    {
        get
        {
            return m_EnemyNum;
        }

        set
        {
            m_EnemyNum = value;
        }
    }

    public float InitLevelTime = 3.8f;//初始的时候进入下一关卡的时间
    /// <summary>
    /// Seconds without a fresh combo hit before Tick clears the combo.
    /// </summary>
    public float combo_time = 10f;
    protected bool m_Finished = false;//判断是否完成游戏
    /// <summary>
    /// Set after the first revive, so a second death skips the revive popup.
    /// </summary>
    protected bool m_ForbidResurrection = false;//禁止复活
    public float combo_timer = 0;
    /// <summary>
    /// Radius of the circle around CorePos on which wave enemies spawn.
    /// </summary>
    public float PF_R = 100f;
    protected bool m_isPFBorn=false;
    protected int m_level=1;//当前关卡数
    /// <summary>
    /// Holds both props and coins so that both are destroyed together on death.
    /// </summary>
    private List<GameObject> Propslist = new List<GameObject>();//场上道具数
    private Vector3 Shield_Born_Point;
    private Vector3 CorePos;//核心的位置
    /// <summary>
    /// Delay between waves. It starts at InitLevelTime and shrinks in ToNextLevel.
    /// </summary>
    private float Level_Time = 5f;//下方敌人出生的时间间隔
    /// <summary>
    /// Shield spin speed. CreateProps samples it so that a shield rebuilt on revive spins at its
    /// last speed.
    /// </summary>
    private float RotateSpeed = 7f;
    /// <summary>
    /// Handshake flag: ToNextLevel sets it and Tick clears it after a wave spawns. While the enemy
    /// cap is reached it stays set, and Tick retries every frame.
    /// </summary>
    private bool NextLevel = false;

    /// <summary>
    /// Set by SuccessResurrection. WaitFiveSeconds checks it so the popup is not shown again after
    /// a revive.
    /// </summary>
    protected bool m_HasReBorn;




    public int Level
    {
        get
        {
            return m_level;
        }

        set
        {
            m_level = value;
        }
    }

    public bool isPFBorn
    {
        get
        {
            return m_isPFBorn;
        }

        set
        {
            m_isPFBorn = value;
        }
    }

    public static GameState instance
    {
        get
        {
            return s_Instance;
        }
    }
    // Use this for initialization
    void Awake()
    {
        // k numbers the enum values in the order Enum.GetValues yields them (sorted by underlying
        // value), starting at 0.
        int k = 0;
        s_Instance = this;
        CorePos = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).transform.position; //中心点
        // The shield spawns 100 units above the core.
        Shield_Born_Point = CorePos + new Vector3(0, 100, 0);//护盾出生点
        foreach (EnemyAbs.MoveMode x in Enum.GetValues(typeof(EnemyAbs.MoveMode)))
        {
            this.EnemyPrefabsDic.Add(x,k);
            k++;
        }

    }

    /// <summary>
    ///  游戏正式开始前进入的状态
    /// </summary>
    /// <param name="from"></param>
    public override void Enter(AState from)
    {



        // player and shieldGo are looked up before InitGame and StartGame because both use them.
        gamecanv.gameObject.SetActive(true);
        loadoutcanv.gameObject.SetActive(false);
        gameovercanv.gameObject.SetActive(false);
        MAppsFlyer.instance.GameStart();// 统计开始游戏的人数
        player = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).GetComponent<Player>();
        shieldGo = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield);
        InitGame();

        StartGame();
    }
    public override void Exit(AState to)
    {
        // Every exit from this state stores and saves the current score.
        InsetScore();
    }


    public override string GetName()
    {
        return "Game";
    }

    public override void Tick()
    {
        // Accumulates play time so that FailedResurrection can space out ads.
        ADTimer.ADtimer += Time.deltaTime;
        // While a revive is pending, nothing else in Tick runs. The round restarts on the next
        // click, and InitGame sees isResurre still true, so score and level are kept.
        if (player.isResurre)
        {
            TapArea.SetActive(true);
            if (Input.GetMouseButtonDown(0))
            {
                TapArea.SetActive(false);
                InitGame();
                StartGame();
                if (!m_ForbidResurrection)
                {
                    m_ForbidResurrection = true;
                }
                player.isResurre = false;
            }
            return;
        }

        // This branch runs every frame while dead; m_Finished makes the death handled once.
        if (player.isdead)
        {

            // Runs on every dead frame. Destroying an already destroyed object is harmless in
            // Unity, so the repeat is tolerated.
            foreach (GameObject go in Enemyslist)
            {
                Destroy(go);
            }
            foreach (GameObject go in Propslist)
            {
                Destroy(go);
            }

            Hide_Combo_Fx();

            if (!m_Finished)
            {
                m_Finished = true;
                // Ends this game's wave, prop and coin loops; a revive starts them again.
                StopAllCoroutines();
                // A second death, after a revive was used, fails at once. A first death offers the
                // revive popup.
                if (m_ForbidResurrection) { FailedResurrection(); }
                else
                {
                    StartCoroutine(WaitFiveSeconds());
                }
            }
        }
        else
        {
            // Rebuilt each live frame so the lists mirror the scene.
            Propslist.Clear();
            GameObject[] temparr = GameObject.FindGameObjectsWithTag(StringManager.Tag_Props);
            Array.ForEach(temparr, (go) => { Propslist.Add(go); });
            GameObject[] temparr2 = GameObject.FindGameObjectsWithTag(StringManager.Tag_Coins);
            Array.ForEach(temparr2, (go) => { Propslist.Add(go); });
            Enemyslist = GameObject.FindGameObjectsWithTag(StringManager.Tag_Enemy);
            isPFBorn = false;


        }
        if (NextLevel)
        {
            // Each wave's size and type range depend on the score band. Example: at score 50 a
            // wave draws a type from 1..Ran_Enemy_TypeNum and a count from Ran_min..Ran_max.
            if (m_level >= 1)
            {
                if (m_EnemyNum<MaxEnemy*3)//敌人总数限制
                {
                    if (player.score >= 100)
                    {
                        CreateOneTypeEnemys(RandomEnemyType(1, Ran_Enemy_TypeNum), PF_R, RandomInitEnemyNumber(Ran_min, Ran_max));
                        MaxEnemy = 7;
                    }
                    else if (player.score >= 80 && player.score < 100)
                    {
                        CreateOneTypeEnemys(RandomEnemyType(1, Ran_Enemy_TypeNum), PF_R, RandomInitEnemyNumber(Ran_min, Ran_max));
                        MaxEnemy = 5;
                    }
                    else if (player.score >= 40 && player.score < 80)
                    {
                        CreateOneTypeEnemys(RandomEnemyType(1, Ran_Enemy_TypeNum), PF_R, RandomInitEnemyNumber(Ran_min, Ran_max));
                    }
                    else if (player.score >= 12 && player.score < 40)
                    {
                        // For scores 12 to 39, types are drawn starting at case 4, and the wave
                        // has 1 or 2 enemies.
                        CreateOneTypeEnemys(RandomEnemyType(4, Ran_Enemy_TypeNum), PF_R, RandomInitEnemyNumber(1, 2));
                    }
                    else
                    {
                        CreateOneTypeEnemys(RandomEnemyType(1, Ran_Enemy_TypeNum), PF_R, 1);
                    }

                    NextLevel = false;
                }
            }
        }

        // player.Comboing works as a one-frame signal. Any frame it is set restarts the timer, and
        // it is cleared right away. Example: with combo_time 10, a combo is cleared 10 s after the
        // last hit.
        combo_timer += Time.deltaTime;
        if (combo_timer < combo_time)
        {
            if (player.Comboing)
            {
                combo_timer = 0;
            }
            player.Comboing = false;
        }
        else
        {
            player.Comboing = false;

            // When a combo ends, the shield is returned to its normal animation and the combo
            // effects are hidden.
            if (player.combo > 0)
            {
                //护盾动画 显示隐藏处理
                if (shieldGo != null)
                {
                    shieldGo.GetComponentInChildren<RotateAround>().InCombo = false;
                    shieldGo.GetComponentInChildren<RotateAround>().OutCombo = true;
                    shieldGo.GetComponentInChildren<Animator>().Play("UFO_normal");
                }
                Hide_Combo_Fx();
            }
            combo_timer = 0;
            player.combo = 0;
        }
        UpdateUI();
    }

    /// <summary>
    /// 初始化游戏画面
    /// </summary>
    private void InitGame()
    {

        // Clearing isdead and m_Finished lets Tick handle a later death again.
        gamecanv.gameObject.SetActive(true);
        scoreText.gameObject.SetActive(true);
        DeathPopup.SetActive(false);
        player.isdead = false;
        m_Finished = false;
        player.GetComponent<Animator>().SetBool("Isdead", false);
        m_EnemyNum = 0;

        player.combo = 0;

        // The resets below run only on a fresh start. A revive keeps score, level, difficulty and
        // the revive-used flags.
        if (!player.isResurre)//说明是刚刚成功启动游戏
        {
            Ran_min = 1;
            Ran_max = 1;
            Ran_Enemy_TypeNum = 1;
            scoreText.text = "Score: 0 ";

            player.ResetScore(0);
            m_level = 1;
            Level_Time = InitLevelTime;
            RotateSpeed = 7;
            NextLevel = true;
            m_ForbidResurrection = false;
            m_HasReBorn = false;
        }

        // A revive recreates the shield only if none is tagged in the scene.
        if (player.isResurre && GameObject.FindGameObjectWithTag(StringManager.Tag_Shield) == null)
        {
            Init_Shield_Go();
        }


    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Both branches start the same three coroutines. A fresh start first forces the level back
        // to 1.
        if (!player.isResurre)//如果是没有复活的情况下
        {

            if (m_level >= 1)
            {
                m_level = 1;
                StartCoroutine(ToNextLevel());
                StartCoroutine(CreateProps());
                StartCoroutine(CreateCoins());
            }
        }
        else
        {
            StartCoroutine(ToNextLevel());
            StartCoroutine(CreateProps());
            StartCoroutine(CreateCoins());

        }

    }

    /// <summary>
    /// The 0.35 s wait before GameOver appears to leave time for a death animation.
    /// </summary>
    IEnumerator WaitForGameOver()
    {
        float animtime = 0.35f;
        yield return new WaitForSeconds(animtime);
        GameOver();
    }

    public void GameOver()
    {
        manager.SwitchState("GameOver");
    }

    /// <summary>
    /// After 0.8 s the popup shows unless a revive already happened. If it is still open 5 s later,
    /// the death counts as final. SuccessResurrection hides the popup and so cancels this.
    /// </summary>
    IEnumerator WaitFiveSeconds()
    {
        float animtime = 0.8f;
        yield return new WaitForSeconds(animtime);//
        if(!m_HasReBorn) DeathPopup.SetActive(true);
        yield return new WaitForSeconds(5f);//等5秒后失败
        if(DeathPopup.activeSelf) FailedResurrection();
    }



    /// <summary>
    /// Runs until StopAllCoroutines on death. Each pass updates the difficulty, signals a wave,
    /// waits Level_Time and then raises the level.
    /// </summary>
    IEnumerator ToNextLevel()
    {
        float EnemyType_Num = 9f;
       
        float min_L_time = 2.3f;
        while (m_level >= 1)
        {
            
            if (Ran_max < MaxEnemy)
            {
                // Example: level 7, score 25 gives Ran_min 1, Ran_max 3 and, below,
                // Ran_Enemy_TypeNum 3.
                Ran_min = m_level / 10 + 1;
                Ran_max = player.score / 10 + 1;
            }

            if (Ran_Enemy_TypeNum < EnemyType_Num)
            {
                Ran_Enemy_TypeNum = m_level / 3 + 1;
            }

            // Shrinks by 0.01 s per wave. From 3.8 it takes about 150 waves to drop below 2.3, and
            // then it stops.
            if (Level_Time >= min_L_time)
            {
                Level_Time -= 0.01f;
            }

            NextLevel = true;
            Debug.Log("距离下一波敌人来临还有" + Level_Time + "秒");
            yield return new WaitForSeconds(Level_Time);
            m_level++;
        }

    }


    /// <summary>
    /// Advances the level directly. ToNextLevel also advances it after every wait.
    /// </summary>
    public void Next_Level()
    {
        m_level += 1;
    }

    //初始化护盾
    private void Init_Shield_Go()
    {

        // Rebuilt at the same spawn point as the first shield, with the speed saved in RotateSpeed
        // restored.
        shieldGo = Instantiate(shieldPF, Shield_Born_Point, Quaternion.identity) as GameObject;
        shieldGo.transform.SetParent(shieldParent);
        CharactersManager c = CharactersManager.instance;
        c.SetupCharacter(PlayerJson.Instance.usedCharacter);
        shieldGo.GetComponentInChildren<RotateAround>().angleSpeed = RotateSpeed;


    }

    /// <summary>
    /// 设置敌人出生位置
    /// </summary>
    /// <param name="r">半径</param>
    /// <returns></returns>
    public Vector3 RandomInitEnemyPos(float r)
    {
        // Picks a point on a circle rather than inside it. x is uniform in [-1, 1] and y = sqrt(1
        // - x²). Example: r = 100, x = 0.6 gives (60, ±80) plus CorePos.
        Vector3 Pos = Vector3.zero;
        float radius =1f;
        float x = UnityEngine.Random.Range(-radius, radius);

        float y = Mathf.Sqrt(radius * radius - x * x);

        // The integer Random.Range excludes its max, so this yields -1 or 0, which flips y to
        // negative half the time.
        if (UnityEngine.Random.Range(-1, 1) < 0)
        {//添加随机 大于0小于0的情况
            y = -y;
        }
        Vector2 equationPos = new Vector2(x, y);//圆的标准方程
        Pos = new Vector3(equationPos.x, equationPos.y, 0);
        Pos *= r;
        Pos = Pos + CorePos;
        return Pos;
    }

    int RandomInitEnemyNumber(int min, int max)
    {
        // max + 1 makes the upper bound inclusive. Example: (1, 2) returns 1 or 2.
        return UnityEngine.Random.Range(min, max + 1);
    }

    //下方敌人出生的几个方法
    /// <summary>
    /// 创建一个设定类型的随机个数的enemy
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="radius"></param>
    /// <param name="num"></param>
    private void CreateOneTypeEnemys(EnemyAbs.MoveMode mode ,float radius, int num = 1)//创建一个指定num个单一类型的Enemy
    {
        // Does nothing once the player is dead. A mode missing from EnemyPrefabsDic spawns nothing
        // but still sets isPFBorn.
        if (player.isdead) { return; }//如果玩家死了就不生成敌人
        int index = 0;
        if (num == 1)
        {
            if (EnemyPrefabsDic.TryGetValue(mode, out index))
            {

                GameObject enemy0 = Instantiate(EnemyPrefabs[index], Vector3.zero, Quaternion.identity) as GameObject;
                enemy0.transform.position = RandomInitEnemyPos(radius);
                enemy0.GetComponent<EnemyAbs>().SetStartMoveMode(mode);
                enemy0.transform.SetParent(EnemyParent.transform);
                m_EnemyNum++;
            }

        }
        else if (num > 1)
        {
            // Each later position j is redrawn until it lies more than minDistance from position
            // k.
            float minDistance = 500;
            Vector3[] Vecs = new Vector3[num];
            for (int k = 0; k < num; k++)
            {
                Vecs[k] = RandomInitEnemyPos(radius);
            }
            for (int k = 0; k < num; k++)
            {
                for (int j = k; j < num; j++)
                {
                    if (k != j)
                    {

                        float dis = Vector3.Distance(Vecs[k], Vecs[j]);
                        while (dis <= minDistance)
                        {
                            Vecs[j] = RandomInitEnemyPos(radius);
                            dis = Vector3.Distance(Vecs[k], Vecs[j]);
                        }
                    }
                }
            }
            for (int i = 0; i < num; i++)
            {
                if (EnemyPrefabsDic.TryGetValue(mode, out index))
                {
                    GameObject enemy0 = Instantiate(EnemyPrefabs[index], Vector3.zero, Quaternion.identity) as GameObject;
                    enemy0.transform.position = Vecs[i];
                    enemy0.GetComponent<EnemyAbs>().SetStartMoveMode(mode);
                    enemy0.transform.SetParent(EnemyParent.transform);
                    m_EnemyNum++;
                }
            }
        }

        isPFBorn = true;

    }

    EnemyAbs.MoveMode RandomEnemyType(int min,int max)
    {
        EnemyAbs.MoveMode mode = EnemyAbs.MoveMode.Straight;
        // The integer range is made inclusive. Any result outside 1..9 leaves the default
        // Straight.
        switch (UnityEngine.Random.Range(min, max+1))//从第几种开始选择
        {
            case 1:
                mode = EnemyAbs.MoveMode.Straight;
                break;
            case 2:
                mode = EnemyAbs.MoveMode.Fold;
                break;
            case 3:
                mode = EnemyAbs.MoveMode.Curve;
                break;
            case 4:
                mode = EnemyAbs.MoveMode.FadeIn;
                break;
            case 5:
                mode = EnemyAbs.MoveMode.FadeOut;
                break;
            case 6:
                mode = EnemyAbs.MoveMode.ComplexStraight;
                break;
            case 7:
                mode = EnemyAbs.MoveMode.Accelerated;
                break;
            case 8:
                mode = EnemyAbs.MoveMode.BackAndForward;
                break;
            case 9:
                mode = EnemyAbs.MoveMode.Sprial;
                break;
        }
        return mode;
    }

    /// <summary>
    /// 创建一个设定类型的随机个数的arrow
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="num"></param>
    private void CreateOneTypeEnemys2(ArrowMove.MoveMode mode , int num = 1)//创建一个指定num个单一类型的Enemy
    {
        // Loads the "arrow" resource on each pass and places it on the PF_R circle. Each arrow
        // counts toward m_EnemyNum.
        for (int i = 0; i < num; i++)
        {
            GameObject go = Resources.Load("arrow") as GameObject;
            GameObject enemy0 = Instantiate(go) as GameObject;

            enemy0.transform.position = RandomInitEnemyPos(PF_R);
            enemy0.transform.SetParent(EnemyParent.transform);
            m_EnemyNum++;
        }
            isPFBorn = true;
    }

    ArrowMove.MoveMode RandomEnemyType2(int num)
    {
        ArrowMove.MoveMode mode = ArrowMove.MoveMode.Straight;
        // Inclusive draw from 1..num, with Straight as the default for results outside 1..9.
        switch (UnityEngine.Random.Range(1, num+1))
        {
            case 1:
                mode = ArrowMove.MoveMode.BackAndForward ;
                break;
            case 2:
                mode = ArrowMove.MoveMode.Fold;
                break;
            case 3:
                mode = ArrowMove.MoveMode.Curve;
                break;
            case 4:
                mode = ArrowMove.MoveMode.FadeOut;
                break;
            case 5:
                mode = ArrowMove.MoveMode.FadeIn;
                break;
            case 6:
                mode = ArrowMove.MoveMode.Accelerated;
                break;
            case 7:
                mode = ArrowMove.MoveMode.ComplexStraight;
                break;
            case 8:
                mode = ArrowMove.MoveMode.BackAndForward;
                break;
            case 9:
                mode = ArrowMove.MoveMode.Spiral;
                break;
        }
        return mode;
    }



    /// <summary>
    /// 设置连击特效,数字
    /// </summary>
    public void Init_Combo_Fx()
    {

        // Uses shieldGo, so it must be called while a shield exists. The combo number is taken
        // from player.combo at the time of the call.
        Combo_Fx.SetActive(true);
        Text Combo_text = ComboText;
        Combo_text.text = player.combo.ToString();
        Animator Combo_Anim = Combo_Fx.GetComponent<Animator>();
        Combo_Anim.SetBool("isOver", false);

        planet_Fx.Play("star_combos_shining_001");
        //护盾动画 图片显示
        shieldGo.GetComponentInChildren<RotateAround>().InCombo = true;
        shieldGo.GetComponentInChildren<RotateAround>().OutCombo = false;
        shieldGo.GetComponentInChildren<Animator>().Play("UFO_bigger_combos_001");
        Fontdithering();
    }

    public void Hide_Combo_Fx()
    {
        // Undoes Init_Combo_Fx: hides the effects and returns the planet to its idle animation.
        Combo_Fx.SetActive(false);
        Combo_Bar.SetActive(false);
        planet_Fx.Play("xingqiu_IDLE_001");
    }

    public void Fontdithering()//控制字体抖动
    {
        Transform ts = ComboText.transform.parent;
        StartCoroutine(Dithering(ts));
    }

    /// <summary>
    /// Scales the combo text's parent to 1.5 for 0.15 s. WaitForSeconds follows Time.timeScale, so
    /// the pulse freezes while paused.
    /// </summary>
    private IEnumerator Dithering(Transform ts)
    {
        float bigScale = 1.5f;
        float normalScale = 1f;
        float bigTime = 0.15f;
        ts.localScale = new Vector3(bigScale, bigScale, bigScale);
        yield return new WaitForSeconds(bigTime);
        ts.localScale = new Vector3(normalScale, normalScale, normalScale);
    }


    IEnumerator CreateProps()//不停生成道具
    {
        // Looks up the tagged shield at start. The loop ends on death or once the shield exceeds
        // its maximum spin speed.
        RotateAround ra = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield).GetComponentInChildren<RotateAround>();
        while (!player.isdead && ra.angleSpeed <= ra.maxangleSpeed)
        {
            int leftX = 500;
            int rightX = 1000;
            int posY = 1300;
            float ReBorn_Time = 10f;

            RotateSpeed = ra.angleSpeed;
            // Example: x is a whole number from 500 to 999, because the integer Range excludes
            // 1000, and y is 1300.
            Vector3 InitPos = new Vector3(UnityEngine.Random.Range(leftX, rightX), posY);
            GameObject go = Instantiate(addSpeedProps, InitPos, Quaternion.identity);
            go.transform.SetParent(PropsParent);
            isPFBorn = true;

            yield return new WaitForSeconds(ReBorn_Time);
        }
        yield return null;
    }

    IEnumerator CreateCoins()//不停生成金币
    {
        // Spawns one coin every 10 s while the player is alive.
        while (!player.isdead)
        {
            int leftX = 500;
            int rightX = 1000;
            int posY = 1300;
            float ReBorn_Time = 10f;
            Vector3 InitPos = new Vector3(UnityEngine.Random.Range(leftX, rightX), posY);
            GameObject go = Instantiate(CoinsPF, InitPos, Quaternion.identity);
            go.transform.SetParent(CoinsPF_Parent);
            isPFBorn = true;

            yield return new WaitForSeconds(ReBorn_Time);
        }
        yield return null;
    }

    public void Pause()
    {
        Debug.Log("暂停");
        // AudioListener.pause serves as the paused flag, so repeated Pause calls do nothing.
        // Resume always restores both.
        if (AudioListener.pause == true)
        {
            return;
        }

        AudioListener.pause = true;
        Time.timeScale = 0;


    }
    public void Resume()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    public void SuccessResurrection()
    {
        // Unpauses and sets isResurre, which makes Tick wait for a tap before restarting.
        Resume();
        player.isResurre = true;
        m_HasReBorn = true;

        DeathPopup.SetActive(false);
    }
    public void FailedResurrection()
    {
        player.isResurre = false;

        // An ad is shown only after ADTimer.ADtime seconds of play, and then the timer resets.
        if (ADTimer.ADtimer >= ADTimer.ADtime)
        {
            YoMob.instance.ShowAd_GameOver();
            ADTimer.ADtimer = 0f;
        }
       
        StartCoroutine(WaitForGameOver());
    }


    protected void UpdateUI()
    {
        // The best score is shown only when saved scores exist; otherwise an error is logged.
        if (PlayerJson.Instance.scoreList.Count > 0)
        {
            BestScoreText.text = PlayerJson.Instance.GetBestScore().ToString();
        }
        else
        {
            Debug.LogError("历史得分列表为空");
        }

        scoreText.text = "Score: " + player.score;
    }

    protected void InsetScore()
    {
        PlayerJson.Instance.InsertScore(player.score);
        PlayerJson.Instance.Save();
    }

}
