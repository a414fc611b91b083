/*
 * An enemy that, in Sprial mode, is placed each physics step on the next point of a precomputed
 * path from its spawn position toward ViewCenter, while its sprite swings back and forth. Start
 * builds the path before startMove, so the path begins at the spawn point. Touching the shield
 * scores and switches to Straight, which ends the path stepping, then sends the enemy along the
 * shield's velocity, turned from the last path step.
 */
using UnityEngine;
/// <summary>
/// 移动模式在FixedUpdate中改变
/// </summary>
public class SprialEnemy : EnemyAbs
{
    private Vector3 Sp_ctlPoint1;
    private Vector3 Sp_ctlPoint2;
    private Vector3[] Sp_path;
    private Vector3 Sp_HitPoint;
    public int Sp_segmentNum = 200;
    private int Sp_pathIndex = 1;
    private float Sp_timer;
    private float Sp_time = 1.8f;
    public override void Start()
    {
        base.Start();
        SetSprialPath(60);
        startMove(StartMmode);
    }
   void FixedUpdate()
    {
        if (RuningMmode == MoveMode.Sprial)
        {
            Sprial();
        }
        if (isVb)
        {
            Taptic.CallTapticLight();
            isVb = false;
        }
    }
    void Sprial()
    {
        if (player.isdead)
        {
            return;
        }
        // With Sp_segmentNum at 200, the index walks from 1 to 198, giving 198 moves; the next
        // call only resets it to 1, so each lap restarts at the second point.
        if (Sp_pathIndex < Sp_segmentNum - 1)
        {
            // The step vector between consecutive points is kept as the direction StraightMove
            // turns from.
            Sp_HitPoint = Sp_path[Sp_pathIndex] - Sp_path[Sp_pathIndex - 1];
            transform.position = Sp_path[Sp_pathIndex];
            Sp_timer += Time.fixedDeltaTime;
            // For the first 1.8 s, the sprite turns at +42 degrees per second, then at -50.4 until
            // the timer passes 5.4 s and resets, giving +75.6 then -181.44 degrees per cycle.
            if (Sp_timer > Sp_time)
            {
                transform.RotateAround(transform.position, Vector3.forward, -50.4f * Time.fixedDeltaTime);
                if (Sp_timer>3*Sp_time)
                {
                    Sp_timer = 0;
                }
            }
            else
            {
                transform.RotateAround(transform.position, Vector3.forward, 42*Time.fixedDeltaTime);
            }
            Sp_pathIndex++;
        }
        else
        {
            Sp_pathIndex = 1;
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
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Shield)
        {
            // Resetting the index makes the path restart from its beginning if Sprial mode is
            // entered again.
            Sp_pathIndex = 1;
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
    /// <summary>
    /// 设置匀速直线运动
    /// </summary>
    public override void StraightMove()
    {
        toVector = shield.GetComponentInChildren<Rigidbody2D>().velocity;
        float angle = CalculateAngle(Sp_HitPoint, toVector);
        body.velocity = toVector.normalized * Back_Speed;
        transform.Rotate(0, 0, angle*1.1f);
    }
    /// <summary>
    /// 构建螺旋线
    /// </summary>
    void SetSprialPath(float rotAngle)
    {
        // Each control point is the spawn point minus 1.1 times the offset from ViewCenter, with
        // that offset passed through RotationMatrix with +rotAngle for one point and -rotAngle for
        // the other.
        Sp_ctlPoint1 = transform.position - ((Vector3)RotationMatrix(transform.position - ViewCenter, rotAngle) * 1.1f);
        Sp_ctlPoint2 = transform.position - ((Vector3)RotationMatrix(transform.position - ViewCenter, -rotAngle) * 1.1f);
        Sp_path = GetSprial(transform.position, Sp_ctlPoint1, Sp_ctlPoint2, ViewCenter, Sp_segmentNum);
    }
}
