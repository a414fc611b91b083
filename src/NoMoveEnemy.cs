/*
 * An enemy that always starts in Straight mode, heading for centerpoint, and on touching the
 * shield bounces off along the shield's velocity without adding score or combo. It destroys itself
 * after destoryTime through its own Dest coroutine, and its FixedUpdate turns the isVb flag into
 * one Handheld.Vibrate call.
 */
using System.Collections;
using UnityEngine;

public class NoMoveEnemy : EnemyAbs
{
    public override void Start()
    {
        base.Start();
        startMove(MoveMode.Straight);
    }
   public  void FixedUpdate()
    {
        if (isVb)
        {
            Handheld.Vibrate();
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
        // fromVect records the launch velocity so StraightMove can measure the sprite turn from
        // it.
        fromVect = body.velocity;
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Shield)
        {
            if (PlayerJson.Instance.isOpenVibrate())
            {
                isVb = true;
            }
            GameObject go = Instantiate(Hit_Fx, transform.position, Quaternion.identity);
            go.transform.SetParent(Hit_Fx_Parent);
            Destroy(go, 0.5f);
            RuningMmode = MoveMode.Straight;
            StraightMove();

            StartCoroutine(CloseColShortTime());
            // Dest is used here instead of the DestorySelf coroutine that the scoring enemies
            // start.
            StartCoroutine(Dest());
        }
    }
    /// <summary>
    /// 设置匀速直线运动,方向投射到护盾方向
    /// </summary>
    public override void StraightMove()
    {
        toVector = shield.GetComponentInChildren<Rigidbody2D>().velocity;
        // A shield at rest normalizes to a zero vector and leaves the enemy stationary.
        float angle = CalculateAngle(fromVect, toVector);
        body.velocity = toVector.normalized * Back_Speed;
        transform.Rotate(0, 0, angle);
    }
    IEnumerator Dest()
    {
        yield return new WaitForSeconds(destoryTime);
        Destroy(gameObject);
    }
}
