//プレイヤー移動と入力に関するすべてのこと
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds score, combo and death state for the player and, on contact with an enemy, ends the round
/// by clearing enemies, pickups and the shield.
/// </summary>
public class Player : MonoBehaviour
{
    //エネミーリスト
    public GameObject[] enemylist;
    public GameObject GameOver_Fx;
    //コンボUI
    public GameObject Combo_Bar;

    private Animator anim;
    protected int m_Score;
    protected int m_Combo;
    protected bool m_isdead;
    protected bool m_isResurre;
    protected bool m_Comboing = false;
    protected bool m_Gaming = false;
    public bool isdead { get { return m_isdead; } set { m_isdead = value; } }
    public int score { get { return m_Score; } }
    public int combo { get { return m_Combo; } set { m_Combo = value; } }
    public bool isResurre { get { return m_isResurre; } set { m_isResurre = value; } }
    public bool Comboing { get { return m_Comboing; } set { m_Comboing = value; } }
    public bool Gaming { get { return m_Gaming; } set { m_Gaming = value; } }

    private List<GameObject> propslist = new List<GameObject>();
    protected void Start()
    {
        anim = GetComponent<Animator>();
    }
    /// <summary>
    /// While a round runs and the player object exists, each physics step replaces enemylist and
    /// appends every current prop and coin to propslist, so the enemy-contact handler can destroy
    /// whatever is on screen.
    /// </summary>
    private void FixedUpdate() 
    {
        //当游戏开始且Player出生后
       if(m_Gaming&&GameState.instance.isPFBorn)
       {
            //找到每一个enemy存到列表中
            enemylist = GameObject.FindGameObjectsWithTag(StringManager.Tag_Enemy);

            //另外两个种类的道具也添加到列表中
            foreach (GameObject item in GameObject.FindGameObjectsWithTag(StringManager.Tag_Props))
            {
                propslist.Add(item);
            }
            foreach (GameObject item in GameObject.FindGameObjectsWithTag(StringManager.Tag_Coins))
            {
                propslist.Add(item);
            }

        }

    }
    //エネミー接触時の実行処理
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Death is flagged and combo zeroed first; the enemy and pickup lists used below are the
        // ones filled by FixedUpdate.
        if (collision.gameObject.tag == StringManager.Tag_Enemy)
        {
            PlayerDead();
            combo = 0;
            foreach (GameObject item in enemylist)
            {
                Destroy(item);
            }
            foreach (GameObject item in propslist)
            {
                Destroy(item);
            }
            //ターゲットタグのオブジェクトからシールドを見つけます
            GameObject rotater = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield).transform.parent.gameObject;

            // Destroying the shield's parent removes the shield together with everything else
            // under that parent.
            if (rotater != null)
            {
                Destroy(rotater);
            }

            //コンボ効果を隠す
            GameState.instance.Hide_Combo_Fx();

            //ゲームの終わりにパーティクルが表示されます
            GameObject particle = Instantiate(GameOver_Fx, transform.position, Quaternion.identity);
            // Parenting the particles to the player keeps them attached to it.
            particle.transform.SetParent(transform);

            //振動
            if (PlayerJson.Instance.isOpenVibrate())
            {
                // Vibration runs only when the saved vibrate setting is 1 or more.
                Handheld.Vibrate();
            }

            //ダイの表示
            anim.SetBool("Isdead", true);
        }
    }
    //死亡時の処理
    public void PlayerDead()
    {
        m_isdead = true;
    }

    //スコア加算とコンボ表示
    public void AddScore(int amount = 1)
    {
        // Each scored point marks a combo in progress, shows the combo bar and retriggers its
        // animation before adding amount.
        Comboing = true;
        Combo_Bar.SetActive(true);
        Combo_Bar.GetComponentInChildren<Animator>().SetTrigger("BarTrigger");
        m_Score += amount;
    }
    /// <summary>
    /// Sets the score directly; with no argument it returns to 0.
    /// </summary>
    public void ResetScore(int num = 0)
    {
        m_Score = num;
    }
    public void AddCombo(int amount = 1)
    {
        m_Combo += amount;
    }
}
