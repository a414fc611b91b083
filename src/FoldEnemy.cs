/*
 * An enemy that launches toward centerpoint and, while in Fold mode, changes course every foldtime
 * seconds. It alternates between lookat turned by +foldAngle and by -foldAngle, so it zigzags
 * around its original heading. Touching the shield scores and switches the mode to Straight, which
 * stops the folding because FixedUpdate folds only in Fold mode. The vibration flag raised in the
 * trigger is consumed on the next physics step.
 */
using UnityEngine;

/// <summary>
/// 移动模式在FixedUpdate中改变
/// </summary>
public class FoldEnemy : EnemyAbs
{
    public float foldtime = 1.5f;
    public float foldAngle = 30;
    private float foldtimer;
    private Vector2 foldto;
    private bool turn;

    public override void Start()
    {
        base.Start();
        startMove(StartMmode);
    }
    public  void FixedUpdate()
    {
        if (RuningMmode==MoveMode.Fold)
        {
            FoldMove();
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
        body.velocity = lookat.normalized * Random.Range(Initial_speed_X10 * 10f, Max_Initial_speed_X10 * 10f);
        float angle = CalculateAngle(Vector3.down, lookat.normalized);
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
            GameObject go = Instantiate(Hit_Fx, transform.position,Quaternion.identity);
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

    void FoldMove()
    {
        if (player.isdead) return;
        // Inside FixedUpdate, Time.deltaTime equals the fixed step, so foldtimer advances in
        // physics time; it stops advancing while the player is dead.
        foldtimer += Time.deltaTime;
        if (foldtime < foldtimer)
        {
            foldtimer = 0;
            foldto = Vector2.zero;
            // turn alternates the sign, and both folds are derived from the initial lookat rather
            // than the current velocity, so the path does not drift further with each fold.
            if (!turn)
            {
                foldto = RotationMatrix(lookat.normalized, foldAngle);// 旋转
                turn = true;
            }
            else
            {
                foldto = RotationMatrix(lookat.normalized, -foldAngle);// 旋转
                turn = false;
            }
            float angle = CalculateAngle(body.velocity.normalized, foldto.normalized);//到弯折点计算
            // Each fold redraws the speed from the same range as the launch.
            body.velocity = foldto.normalized * Random.Range(Initial_speed_X10 * 10f, Max_Initial_speed_X10 * 10f);
            transform.Rotate(0, 0, angle);
        }
    }
    /// <summary>
    /// 设置匀速直线运动
    /// </summary>
    public override void StraightMove()
    {
        toVector = shield.GetComponentInChildren<Rigidbody2D>().velocity;
        // Here the sprite turn is measured from the current velocity rather than from a stored
        // launch vector.
        float angle = CalculateAngle(body.velocity, toVector);
        body.velocity = toVector.normalized * Back_Speed;
        transform.Rotate(0, 0, angle);
    }
}
