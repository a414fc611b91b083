/*
 * Enemy that follows a quadratic Bézier path from its spawn point to ViewCenter, bending left or
 * right at random, and reflects along the shield's velocity when hit. The path is sampled once in
 * Start, after base.Start has set ViewCenter. While the mode is Curve, FixedUpdate places the
 * transform on one sample per physics step. The hit handler switches to Straight, which ends the
 * path stepping.
 */
using UnityEngine;

public class CurveEnemy : EnemyAbs
{

    /// <summary>
    /// Starts at 1 because each step also reads the previous sample to work out HitPoint.
    /// </summary>
    private int PathIndex = 1;
    private Vector3[] path;
    private Vector3 ctlP;
    private int Cru_Angle;
    /// <summary>
    /// Displacement of the last path step; it is the incoming heading for StraightMove, since the
    /// path moves the transform directly.
    /// </summary>
    private Vector3 HitPoint;
  
    //贝赛尔曲线
    public int segmentNum = 100;
    public int BesselAngle = 40;

    public override void Start()
    {
        base.Start();
        int[] r = { BesselAngle, -BesselAngle };
        // Integer Random.Range excludes 2, so the index is 0 or 1 and the bend is exactly
        // +BesselAngle or -BesselAngle.
        Cru_Angle = r[Random.Range(0, 2)];
        // Must come after base.Start, which captures ViewCenter from the player's position.
        SetCurvePath(Cru_Angle);
        startMove(StartMmode);
    }

    void FixedUpdate()
    {
        if (RuningMmode == MoveMode.Curve)
        {
            CurveMove();
        }
       
        if (isVb)
        {
            Taptic.CallTapticLight();
            isVb = false;
        }
    }

    public override void startMove(MoveMode mode)
    {
        RuningMmode = mode;
        lookat = centerpoint - transform.localPosition;
        body.velocity = lookat.normalized * Random.Range(Initial_speed_X10 *10, Max_Initial_speed_X10 *10);
        float turn = CalculateAngle(Vector3.down, lookat.normalized);
        transform.Rotate(0, 0, turn);
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Shield)
        {
            PathIndex = 1;
            player.AddScore(1);
            player.AddCombo(1);
            if (PlayerJson.Instance.isOpenVibrate())
            {
                isVb = true;
            }
            GameObject Eff = Instantiate(Hit_Fx, transform.position, Quaternion.identity);
            Eff.transform.SetParent(Hit_Fx_Parent);
            Destroy(Eff, 0.5f);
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
    public override void StraightMove()
    {
        toVector = shield.GetComponentInChildren<Rigidbody2D>().velocity;
        float angle = CalculateAngle(HitPoint, toVector);
        body.velocity = toVector.normalized * Back_Speed;
        // The turn is 1.05 times the angle from the last path step to the new direction.
        transform.Rotate(0, 0, angle * 1.05f);
    }
    /// <summary>
    /// 运动方式
    /// </summary>
    private void CurveMove()
    {
        // Stepping pauses while the player is dead. With segmentNum 100, samples 1 to 98 are
        // placed, one per step.
        if (player.isdead) {
            return;
        }
        if (PathIndex < segmentNum - 1&&PathIndex>0)
        {
            HitPoint = path[PathIndex] - path[PathIndex - 1];
            transform.position = path[PathIndex];
            transform.RotateAround(transform.position, Vector3.forward, Cru_Angle * 0.8f * Time.fixedDeltaTime);
            PathIndex++;
        }
        else
        {
            // Index 0 fails the > 0 test, so once the last usable sample is passed the stepping
            // stops for good.
            PathIndex = 0;
        }
    }
    /// <summary>
    /// 计算曲线
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        // Despite the name, this is a quadratic Bézier through three points: t=0 gives p0 and t=1
        // gives p2.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;

        Vector3 p = uu * p0;
        p += 2 * u * t * p1;
        p += tt * p2;

        return p;
    }
    /// <summary>
    /// 获取曲线上的点
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="controlPoint"></param>
    /// <param name="endPoint"></param>
    /// <param name="segmentNum"></param>
    /// <returns></returns>
    public Vector3[] GetCurve(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];

        // Slot i-1 holds t=i/segmentNum, so path[0] is one step past the start and the last slot
        // is exactly endPoint. Points pass through a Vector2, so z is stored as 0.
        for (int i = 1; i <= segmentNum; i++)
        {
            float t = (float)i / (float)segmentNum;
            Vector2 pixel = CalculateCubicBezierPoint(t, startPoint, controlPoint, endPoint);
            path[i - 1] = pixel;
        }
        return path;
    }

    //开始前赋值
    private void SetCurvePath(float rotAngle)
    {
        
        // At rotAngle 0 the control point equals ViewCenter and the path is straight; ±BesselAngle
        // swings it to one side.
        ctlP = transform.position - (Vector3)RotationMatrix((transform.position - ViewCenter), rotAngle);
        path = GetCurve(transform.position, ctlP, ViewCenter, segmentNum);
    }
}
