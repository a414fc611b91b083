/*
 * An enemy that heads toward centerpoint at a random launch speed. When it touches the shield, it
 * scores a point and a combo step, spawns a short-lived hit effect and turns to fly along the
 * shield's velocity. The trigger callback only raises isVb, and FixedUpdate consumes it, so
 * several hits between physics steps produce one light Taptic call.
 */
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;

public class FadeInEnemy : EnemyAbs
{
    public float fade_in_time = 2;
    public override void Start()
    {
        base.Start();
        startMove(StartMmode);
    }
    void FixedUpdate()
    {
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
        // Speed is drawn from the two X10 fields scaled by ten; for example, 3 and 5 give a value
        // between 30 and 50.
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
        // A shield moving at zero speed normalizes to a zero direction, leaving the enemy at rest.
        body.velocity = toVector.normalized * Back_Speed;
        transform.Rotate(0, 0, angle);
    }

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
            RuningMmode = MoveMode.Straight;
            StraightMove();
            StartCoroutine(CloseColShortTime());
            StartCoroutine(DestorySelf());
        }
    }

    private void FadeIn()
    {
        
    }
}
