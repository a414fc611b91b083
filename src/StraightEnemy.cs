/*
 * An enemy that always starts in Straight mode toward centerpoint at a random speed and records
 * that launch velocity. On touching the shield, it adds a point of score and combo, spawns a hit
 * effect destroyed after 0.5 s, may trigger the combo effect, and turns onto the shield's velocity
 * at Back_Speed. Vibration is deferred from the trigger to FixedUpdate through isVb.
 */
using UnityEngine;

public class StraightEnemy : EnemyAbs
{
    public override void Start()
    {
        base.Start();
        startMove(MoveMode.Straight);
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
        body.velocity = lookat.normalized * Random.Range(Initial_speed_X10 * 10f, Max_Initial_speed_X10 * 10f);
        float angle = CalculateAngle(Vector3.down, lookat.normalized);
        transform.Rotate(0, 0, angle);
        fromVect = body.velocity;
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
            Destroy(go,0.5f);
            // The check runs after AddCombo, so it compares against the updated combo.
            if (player.combo>showCombo)
            {
                GameState.instance.Init_Combo_Fx();
            }
            RuningMmode = MoveMode.Straight;
            StraightMove();
            StartCoroutine(CloseColShortTime());
            StartCoroutine(DestorySelf());
        }
    }
    /// <summary>
    /// 设置匀速直线运动,方向投射到护盾方向
    /// </summary>
    public override void StraightMove()
    {
        toVector = shield.GetComponentInChildren<Rigidbody2D>().velocity;
        // The sprite turn is measured from the launch velocity stored in fromVect, since the body
        // has flown straight since launch.
        float angle = CalculateAngle(fromVect, toVector);
        body.velocity = toVector.normalized * Back_Speed;
        transform.Rotate(0, 0, angle);
    }
}
