/*
 * An enemy that flies at centerpoint and, on touching the shield, scores, sets the animator's
 * ishited flag and heads off along the shield's velocity. Once ishit is set in the trigger,
 * FixedUpdate counts time and drives the SmoothTrail lifetime, holding it at zero and then letting
 * it grow. anim and st are fetched in Start before startMove, so the Animator must be on this
 * object and the SmoothTrail on it or a child.
 */
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;

public class FadeOutEnemy : EnemyAbs
{
    public float fadeout_time = 2;
    private Animator anim;
    private SmoothTrail st;
    private bool ishit;
    private float time;
    public override void Start()
    {
        base.Start();
        anim = gameObject.GetComponent<Animator>();
        st = gameObject.GetComponentInChildren<SmoothTrail>();
        startMove(StartMmode);

    }
    void FixedUpdate()
    {
        if (ishit)
        {
            // time starts at zero and grows only after the hit has set ishit.
            time+=Time.fixedDeltaTime;
            if (time>=0.3f)
            {
                // Lerp clamps time to 0..1, so the lifetime jumps to 0.45 at 0.3 s, reaches 0.9 at
                // 0.6 s and stays at 1.5 from 1 s on.
                st.TrailData.Lifetime = Mathf.Lerp(0, 1.5f, time);
            }
            else
            {
                // For the first 0.3 s after the hit, the trail lifetime is held at zero.
                st.TrailData.Lifetime=0;
            }
            
        }
        if (isVb)
        {
            Taptic.CallTapticLight();
            isVb = false;
        }
    }
    /// <summary>
    /// 设置怪物初始化速度
    /// </summary>
    public override void startMove(MoveMode mode)
    {
        RuningMmode = mode;
        lookat = centerpoint - transform.localPosition;
        // Launch speed is random between the two X10 fields times ten.
        body.velocity = lookat.normalized * Random.Range(Initial_speed_X10 * 10f, Max_Initial_speed_X10 * 10f);
        float angle = CalculateAngle(Vector3.down, lookat.normalized);
        transform.Rotate(0, 0, angle);
    }
    /// <summary>
    /// 设置匀速直线运动,方向投射到护盾方向
    /// </summary>
    public override void StraightMove()
    {
        toVector = shield.GetComponentInChildren<Rigidbody2D>().velocity;
        float angle = CalculateAngle(fromVect, toVector);
        body.velocity=toVector.normalized*Back_Speed;
        transform.Rotate(0, 0, angle);
    }
    /// <summary>
    /// 变色
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Shield)
        {
            player.AddScore(1);
            player.AddCombo(1);
            if (PlayerJson.Instance.isOpenVibrate())
            {
                isVb = true;
            }
            GameObject go = Instantiate(Hit_Fx, transform.position, Quaternion.identity);
            go.transform.SetParent(Hit_Fx_Parent);
            Destroy(go, 0.5f);
            if (player.combo > showCombo)
            {
                GameState.instance.Init_Combo_Fx();
            }        
            anim.SetBool("ishited", true);
            ishit = true;
            RuningMmode = MoveMode.Straight;
            StraightMove();
            StartCoroutine(CloseColShortTime());
            StartCoroutine(DestorySelf());
        }
    }
}
