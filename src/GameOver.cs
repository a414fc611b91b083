/*
 * A state that hides the game and loadout canvases, shows the game-over canvas with this run's
 * score and the best score, and advances ADTimer.ADtimer while it is active. GameAgain plays the
 * Click animation and, after 1.15 s, switches to GameGuide; Exit restores GameView.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : AState
{
    public Canvas gameover;
    public Canvas game;
    public Canvas loadout;
    public GameObject GameView;
    public Text OverText;
    public Player player;
    public Text Best_Score;

    public Text This_Score;
    public Animator anim;
    public override void Enter(AState from)
    {
        MAppsFlyer.instance.GameComplete();
        gameover.gameObject.SetActive(true);
        loadout.gameObject.SetActive(false);
        game.gameObject.SetActive(false);
        OverText.gameObject.SetActive(true);
        ShowScore();
    }

    public override void Exit(AState to)
    {
        GameView.SetActive(true);
    }

    public override void Tick()
    {
        ADTimer.ADtimer += Time.deltaTime;
    }

    public override string GetName()
    {
        return "GameOver";
    }
    /// <summary>
    /// 再来玩 click
    /// </summary>
    public void GameAgain()
    {
        player.isResurre = false;
        StartCoroutine(WaitAnimationPlay());
    }
    /// <summary>
    /// 复活click
    /// </summary>
    public void Resurrection()
    {

    }
    /// <summary>
    /// 显示分数
    /// </summary>
    protected void ShowScore()
    {
        if (PlayerJson.Instance.scoreList.Count>0)
        {
            Best_Score.text = PlayerJson.Instance.GetBestScore().ToString();
        }
        else
        {
            Debug.LogError("历史得分列表为空");
        }
        This_Score.text = player.score.ToString();

    }
    IEnumerator WaitAnimationPlay()
    {
        // The wait length sets how long the Click animation can play before the state switch.
        float animTime = 1.15f;
        anim.SetBool("Click", true);
        yield return new WaitForSeconds(animTime);
        manager.SwitchState("GameGuide");
    }
}
