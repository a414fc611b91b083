/*
 * Runs the menu state shown before play. Enter shows the loadout canvas and resets its stones and
 * triggers. Tick refreshes coins and best score and polls StartGameTrig. After two hits it plays
 * the start animation, marks the player as gaming and switches to "Game". The buttons toggle the
 * sound and vibration settings, saving after each change, and load scene 1.
 */
using AdIndicators;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Loadout : AState
{
    #region Public 变量
    public Canvas game = null;
    public Canvas load = null;
    public Canvas gameover = null;
    public Text CoinsText;
    public Text BestScoreText;
    public GameObject DecorationPopup;
    public GameObject shieldPF = null;
    public Transform shieldParent = null;
    public Animator anim;
    public GameObject TapToStart;
    public Collider2D LeftTrig;
    public Collider2D RightTrig;
    public Image leftstone;
    public Image rightstone;
    #endregion

    private Player player;
    private GameObject go;

    public static Loadout instance
    {
        get
        {
            return m_instance;
        }
    }
    protected static Loadout m_instance;
    void Awake()
    {
        m_instance = this;

    }

    public override void Enter(AState from)
    {
        load.gameObject.SetActive(true);
        game.gameObject.SetActive(false);
        gameover.gameObject.SetActive(false);

        DecorationPopup.SetActive(false);
        TapToStart.SetActive(true);
        leftstone.gameObject.SetActive(true);
        LeftTrig.enabled = true;

        rightstone.gameObject.SetActive(true);
        RightTrig.enabled = true;

        player = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).GetComponent<Player>();
        player.GetComponent<Animator>().SetBool("Isdead", false);
    }

    public override void Exit(AState to)
    {
        TapToStart.SetActive(false);
    }

    public override string GetName()
    {
        return "Loadout";
    }

    public override void Tick()
    {
        UpdateUI();

        // Resetting the hit count right away keeps later frames from starting the game again.
        if (StartGameTrig.Hitnum >= 2)
        {
            StartGame();
            StartGameTrig.ResetHitnum(0);
        }
    }
    #region public 方法
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        StartCoroutine(InGame());

    }
    #endregion
    #region 协程
    /// <summary>
    /// The 0.5 s wait lets the "InGame" animation play before the state switch.
    /// </summary>
    IEnumerator InGame()
    {
        anim.SetBool("InGame", true);
        yield return new WaitForSeconds(0.5f);
        player.Gaming = true;
        manager.SwitchState("Game");
    }
    #endregion
    #region
    /// <summary>
    /// 初始化护盾
    /// </summary>
    private void Init_Shield_Go()
    {
        // Places the shield 100 units above the player under shieldParent and applies the selected
        // character.
        Vector3 Shield_Born_Point = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).transform.position + new Vector3(0, 100, 0);
        go = Instantiate(shieldPF, Shield_Born_Point, Quaternion.identity) as GameObject;
        go.transform.SetParent(shieldParent);
        CharactersManager c = CharactersManager.instance;
        c.SetupCharacter(PlayerJson.Instance.usedCharacter);
    }

    #endregion
    /// <summary>
    /// 刷新UI
    /// </summary>
    private void UpdateUI()
    {
        CoinsText.text = PlayerJson.Instance.energy.ToString();


        if (PlayerJson.Instance.scoreList.Count > 0)
        {
            BestScoreText.text = PlayerJson.Instance.GetBestScore().ToString();
        }
        else { Debug.LogError("历史得分列表为空"); }
    }
    /// <summary>
    /// 显示装饰界面
    /// </summary>
    public void showDecorationPopUp()
    {
        // Loads scene build index 1 rather than showing DecorationPopup.
        SceneManager.LoadScene(1);
    }


    //声音开关
    public void ChangeVolume()
    {

        // Each toggle flips the stored setting and saves it right away.
        if (PlayerJson.Instance.isOpenVolume())
        {
            PlayerJson.Instance.CloseVolume();
            PlayerJson.Instance.Save();
        }
        else
        {
            PlayerJson.Instance.OpenVolume();
            PlayerJson.Instance.Save();
        }
    }
    public void ChangeVibrate()
    {

        if (PlayerJson.Instance.isOpenVibrate())
        {
            PlayerJson.Instance.CloseVibrate();
            PlayerJson.Instance.Save();
        }
        else
        {
            PlayerJson.Instance.OpenVibrate();
            PlayerJson.Instance.Save();
        }
    }
}
