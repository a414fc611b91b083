/*
 * Moves a projectile from its spawn point toward the origin of its parent's space, using the
 * pattern chosen by StartMmode. When it touches the shield, it is sent back along the shield's
 * velocity. Start caches scene references, builds a Bézier path in advance for the curve and
 * spiral patterns, launches the object and schedules its destruction six seconds later.
 * FixedUpdate runs the handler for RuningMmode on each physics step. The path patterns set
 * transform.position directly, while the others steer the Rigidbody2D velocity. A shield hit adds
 * score, spawns an effect, switches the mode to Straight so the pattern stops, and turns the
 * collider off briefly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ArrowMove : MonoBehaviour
{
    /// <summary>
    /// This is a separate type from EnemyAbs.MoveMode, and its values are in a different order:
    /// BackAndForward is 7 here but 3 there, so an integer stored for one does not map onto the
    /// other.
    /// </summary>
    public enum MoveMode
    {
        Straight,
        Curve,
        Fold,
        FadeIn,
        FadeOut,
        Accelerated,
        ComplexStraight,
        BackAndForward,
        Spiral
    }
   
    public MoveMode StartMmode;
    public GameObject Hit_Fx;
    private Player player;
    private GameObject shield;
    private Rigidbody2D body;
    private Collider2D selfcol;
    /// <summary>
    /// Direction from the object toward centerpoint, set at launch; fold headings and the back-off
    /// step are measured from it rather than from the current velocity.
    /// </summary>
    private Vector3 lookat;
    /// <summary>
    /// Captured at the start of every physics step, before the mode code runs, so StraightMove's
    /// default case turns from the most recent heading.
    /// </summary>
    private Vector3 fromVect;
    private Vector3 toVector;
    private Vector2 foldto;
    /// <summary>
    /// Screen-space centre, set once in Start (Screen may not be read in a field initializer);
    /// curve and spiral paths end here, so the screen size is fixed at that moment.
    /// </summary>
    private Vector3 cPointWorld;
    /// <summary>
    /// Quadratic Bézier samples for the curve pattern; one sample is consumed per physics step.
    /// </summary>
    private Vector3[] path;
    private Vector3 ctlP;
    private Vector3 Sp_ctlPoint1;
    private Vector3 Sp_ctlPoint2;
    private Vector3[] Sp_path;
    private Transform Hit_Fx_Parent;
    private Vector3 centerpoint = Vector3.zero;
    private bool curveMoving;
    private bool sprialMoving;
    private bool isMoving = true;
    private bool foldMoving;
    /// <summary>
    /// Flips on every fold, so successive folds go to opposite sides of lookat.
    /// </summary>
    private bool turn;
    private bool flag = true;
    private bool fadein;
    private bool fadeout;
    private MoveMode RuningMmode;
    /// <summary>
    /// Starts at 1 because each step also reads the previous sample to work out HitPoint.
    /// </summary>
    private int PathIndex = 1;
    private int Sp_pathIndex = 1;
    private float timer;
    /// <summary>
    /// Length in seconds of the spiral's first spin phase; the second phase lasts until three times
    /// this value.
    /// </summary>
    private float Sp_time = 1.8f;
    private float Sp_timer;
    private float compx_Timer;
    private bool back;
    /// <summary>
    /// Displacement of the last curve step, used as the incoming heading on a shield hit because
    /// the path moves the transform directly and the body velocity does not show the curve's
    /// direction.
    /// </summary>
    private Vector3 HitPoint;
    private Vector3 Sp_HitPoint;
    private int Cru_Angle;



    //速度
    public float Initial_speed = 500f;
    public float Back_Speed = 700f;
    //折曲移动
    public float time = 1.5f;
    public float foldAngle = 30f;
    public float SpeedAdd = 300f;

    //贝赛尔曲线
    public int segmentNum = 100;
    public int Sp_segmentNum = 200;
    public int BesselAngle = 40;

    //复合直线(慢快)
    public float compx_Time = 2f;
    //前后
    public float back_Time = 0.4f;
    //渐入渐出时间
    public float fade_in_time = 2f;


    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).GetComponent<Player>();
        shield = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield);
        Hit_Fx_Parent = GameObject.FindGameObjectWithTag(StringManager.Tag_GameView).GetComponent<Transform>();
        body = transform.GetComponent<Rigidbody2D>();
        selfcol = transform.GetComponent<Collider2D>();
        // Pixel coordinates used as a world position; the paths built below end here, so this must
        // be set first.
        cPointWorld = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        if (StartMmode == MoveMode.Curve)
        {

            // Integer Random.Range excludes its upper bound, hence the +1: with BesselAngle 40 the
            // angle is any whole number from -40 to 40.
            Cru_Angle=Random.Range(-BesselAngle, BesselAngle+1);
            SetCurvePath(Cru_Angle);
        }

        if (StartMmode == MoveMode.Spiral) {
            // The fixed 60° offset puts the two cubic control points on opposite sides of the line
            // to the centre.
            SetSprialPath(60);
        }
        StatrMove(StartMmode);

        // Lifetime counts from spawn, whatever happens to the object in between.
        StartCoroutine(DestorySelf());
    }

    void FixedUpdate()
    {
        if (isMoving)
        {
            fromVect = body.velocity;
            if (RuningMmode == MoveMode.Fold)
            {
                FoldMove();
            }
            if (RuningMmode == MoveMode.Curve)
            {
                CurveMove();
            }
            // The flags make each fade handler start once per mode; a shield hit clears them.
            if (RuningMmode == MoveMode.FadeIn && !fadein)
            {
                FadeIn();
                fadein = true;
            }
            if (RuningMmode == MoveMode.FadeOut && !fadeout)
            {
                StartCoroutine(FadeOut());
                fadeout = true;
            }

            if (RuningMmode == MoveMode.Accelerated)
            {
                Accelerated();
            }
            if (RuningMmode == MoveMode.ComplexStraight)
            {
                ComplexStraight();
            }
            if (RuningMmode == MoveMode.BackAndForward)
            {
                BackAndForward();
            }

            if (RuningMmode == MoveMode.Spiral) {
                Spiral();
            }
             
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Shield)
        {
            PathIndex = 1;
            player.AddScore(1);
            player.AddCombo(1);
            GameObject Eff = Instantiate(Hit_Fx, transform.position, Quaternion.identity);
            Eff.transform.SetParent(Hit_Fx_Parent);
            Destroy(Eff, 0.5f);
            GameState.instance.Init_Combo_Fx();
            if (RuningMmode == MoveMode.FadeIn || RuningMmode == MoveMode.FadeOut)
            {
                fadein = false;
                fadeout = false;
            }
            RuningMmode = MoveMode.Straight;
            // This runs after the mode change, so curve or spiral stepping no longer overwrites
            // the position that the new velocity moves.
            StraightMove();
            // With the collider off for 0.3 s, the object cannot trigger the shield again while it
            // is still overlapping it, so one contact scores once.
            StartCoroutine(CloseColShortTime());
        }
    }

    IEnumerator DestorySelf()
    {
        yield return new WaitForSeconds(6);
        Destroy(gameObject);
        // This still runs after Destroy, because the object is only removed at the end of the
        // frame.
        GameState.instance.EnemyNum--;
    }


    public void StatrMove(MoveMode mode)
    {
        RuningMmode = mode;
        // centerpoint is zero, so lookat points from the object toward its parent's origin in
        // local coordinates.
        lookat = centerpoint - transform.localPosition;
        body.velocity = lookat.normalized * Initial_speed;
        // Signed angle from straight down to the travel direction; rotating by it lines the
        // object's local down axis up with its motion, provided it starts unrotated.
        float turn = CalculateAngle(Vector3.down, lookat.normalized);
        transform.Rotate(0, 0, turn);
        // These three flags remember the launch pattern after RuningMmode becomes Straight, so
        // StraightMove can pick the right incoming heading.
        if (RuningMmode == MoveMode.Curve)
        {
            curveMoving = true;
        }
        else
        {
            curveMoving = false;
        }
        if (RuningMmode == MoveMode.Spiral)
        {
            sprialMoving = true;
        }
        else
        {
            sprialMoving = false;
        }
        if (RuningMmode == MoveMode.Fold)
        {
            foldMoving = true;
        }
        else
        {
            foldMoving = false;
        }
    }

    /// <summary>
    /// Every `time` seconds the heading swaps between lookat turned clockwise and counterclockwise
    /// by foldAngle, at Initial_speed. With time 1.5 and foldAngle 30, the object turns 30°
    /// clockwise of lookat after 1.5 s and 30° counterclockwise after 3 s. Inside FixedUpdate,
    /// Time.deltaTime equals the fixed step.
    /// </summary>
    private void FoldMove()
    {
        RuningMmode = MoveMode.Fold;
        timer += Time.deltaTime;
        if (time < timer)
        {
            timer = 0.0f;
            foldto = Vector2.zero;
            if (!turn)
            {
                foldto = RotationMatrix(lookat.normalized, foldAngle);
                turn = true;
            }
            else
            {
                foldto = RotationMatrix(lookat.normalized, -foldAngle);
                turn = false;
            }
            // Rotating by the change in heading keeps the sprite pointing along its new velocity.
            float angle = CalculateAngle(body.velocity.normalized, foldto.normalized);
            body.velocity = foldto.normalized * Initial_speed;
            transform.Rotate(0, 0, angle);
        }
    }

    /// <summary>
    /// Sends the object along the velocity of the shield's Rigidbody2D at Back_Speed and turns it
    /// by the angle from its incoming heading to that direction. If the shield is still, the
    /// normalized vector is zero and the object stops. Curve and spiral use the last path step as
    /// the incoming heading and scale the turn by 1.05 and 1.1.
    /// </summary>
    private void StraightMove()
    {
        toVector = shield.GetComponentInChildren<Rigidbody2D>().velocity;

        if (curveMoving)
        {
            float angle = CalculateAngle(HitPoint, toVector);
            body.velocity = toVector.normalized* Back_Speed;
            transform.Rotate(0, 0, angle * 1.05f);
        }
        else if (sprialMoving)
        {
            float angle = CalculateAngle(Sp_HitPoint, toVector);
            body.velocity = toVector.normalized * Back_Speed;
            transform.Rotate(0, 0, angle * 1.1f);
        }
        else if (foldMoving)
        {
            float angle = CalculateAngle(body.velocity, toVector);
            body.velocity = toVector.normalized * Back_Speed;
            transform.Rotate(0, 0, angle);
        }
        else
        {
            float angle = CalculateAngle(fromVect, toVector);
            body.velocity = toVector.normalized * Back_Speed;
            transform.Rotate(0, 0, angle);
        }
    }

    /// <summary>
    /// Places the transform on one path sample per physics step and spins it about its own z axis
    /// at 0.8 × Cru_Angle degrees per second. With segmentNum 100, samples 1 to 98 are used.
    /// Reaching 99 sets the index to 0, which fails the &gt; 0 test, so stepping stops there.
    /// </summary>
    private void CurveMove() {

        if (PathIndex < segmentNum-1 && PathIndex > 0)
        {
            HitPoint = path[PathIndex]-path[PathIndex - 1];
            transform.position = path[PathIndex];
            transform.RotateAround(transform.position, Vector3.forward, Cru_Angle * 0.8f * Time.fixedDeltaTime);
            PathIndex++;
        }
        else
        {
            PathIndex = 0;
        }
    }

    private void FadeIn() { 
    
    }

    IEnumerator FadeOut() { 
       yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Adds SpeedAdd units per second along the current heading: with 300 and a 0.02 s step, speed
    /// grows by 6 per step.
    /// </summary>
    private void Accelerated() {
    
        body.velocity += body.velocity.normalized*SpeedAdd*Time.fixedDeltaTime;
    }

    /// <summary>
    /// Alternates a phase at Initial_speed with a phase at speed 1. With compx_Time 2, it runs fast
    /// for 2 s, then slow until the timer passes a threshold drawn anew every step between 3.2 s
    /// and 4.4 s, then starts over.
    /// </summary>
    private void ComplexStraight() {
        compx_Timer += Time.fixedDeltaTime;
        if (compx_Timer > compx_Time)
        {
            body.velocity = body.velocity.normalized;
            if (compx_Timer > Random.Range(compx_Time * 1.6f, compx_Time * 2.2f))
            {
                compx_Timer = 0;
            }
        }
        else {
            body.velocity = body.velocity.normalized * Initial_speed;
        }
        
    }

    /// <summary>
    /// Holds Initial_speed. Once it comes within 200 units of the shield, it latches into a
    /// back-off that moves its position 15 units per step against lookat while the body keeps its
    /// velocity. This lasts until timer passes back_Time, about 20 steps at 0.02 s with back_Time
    /// 0.4. timer is shared with FoldMove, but only one mode runs per object.
    /// </summary>
    private void BackAndForward() {
        GameObject shield = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield);
        float distance = Vector3.Distance(shield.transform.position, transform.position);
        float mindistance = 200f;
        body.velocity = body.velocity.normalized*Initial_speed;
        if (distance < mindistance)
        {
            back = true;
        }
        if (back && flag)
        {
            transform.position -= lookat.normalized * 15;
            timer += Time.fixedDeltaTime;
            if (timer > back_Time)
            {
                flag = false;
            }
        }
    }

    /// <summary>
    /// Steps along the cubic path like CurveMove. The spin about its own z axis changes with
    /// Sp_timer: +42°/s for the first Sp_time seconds, then -50.4°/s until 3 × Sp_time, after which
    /// the timer restarts. With Sp_time 1.8, that is 1.8 s one way and 3.6 s the other.
    /// </summary>
    private void Spiral() {
        if (Sp_pathIndex < Sp_segmentNum - 1 && Sp_pathIndex > 0)
        {
            Sp_HitPoint = Sp_path[Sp_pathIndex] - Sp_path[Sp_pathIndex - 1];
            transform.position = Sp_path[Sp_pathIndex];
            Sp_timer += Time.fixedDeltaTime;
            if (Sp_timer > Sp_time)
            {
                transform.RotateAround(transform.position, Vector3.forward, -50.4f *Time.fixedDeltaTime);
                if (Sp_timer > 3* Sp_time)
                {
                    Sp_timer = 0;
                }
            }
            else {
                transform.RotateAround(transform.position, Vector3.forward, 42 * Time.fixedDeltaTime);
            }
            Sp_pathIndex++;
        }
        else
        {
            Sp_pathIndex = 0;
        }
    }

    /// <summary>
    /// Returns a signed angle in degrees in the XY plane: Vector3.Angle gives 0 to 180, and the z
    /// of the cross product gives the sign, positive for counterclockwise. From (1,0,0) to (0,1,0)
    /// gives +90; parallel vectors give a zero cross, and Mathf.Sign(0) is 1.
    /// </summary>
    private float CalculateAngle(Vector3 from, Vector3 to)
    {
        float angle = Vector3.Angle(from.normalized, to.normalized);
        var norm = Vector3.Cross(from.normalized, to.normalized);
        angle *= Mathf.Sign(Vector3.Dot(norm, Vector3.forward));
        return angle;
    }

    /// <summary>
    /// Rotates v clockwise by angle degrees: (1,0) at 90 gives about (0,-1), and negative angles
    /// rotate counterclockwise.
    /// </summary>
    Vector2 RotationMatrix(Vector2 v, float angle)
    {
        float x1 = v.x;
        float y1 = v.y;
        float rad = 3.1415927f * angle / 180;
        float sin = Mathf.Sin(rad);
        float cos = Mathf.Cos(rad);
        float x2 = x1 * cos + y1 * sin;
        float y2 = x1 * -sin + y1 * cos;
        Vector2 v2 = new Vector2(x2, y2);
        return v2;
    }

    /// <summary>
    /// Evaluates a quadratic Bézier, (1-t)²p0 + 2(1-t)t p1 + t²p2, so t=0 gives p0 and t=1 gives
    /// p2.
    /// </summary>
    private Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;

        Vector3 p = uu * p0;
        p += 2 * u * t * p1;
        p += tt * p2;

        return p;
    }

    /// <summary>
    /// Cubic Bézier with weights (1-t)³, 3(1-t)²t, 3(1-t)t² and t³.
    /// </summary>
    private Vector3 Calculate3GradeBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0;
        p += 3 * uu * t * p1;
        p += 3 * u * tt * p2;
        p += ttt * p3;
        return p;
    }

    /// <summary>
    /// Slot i-1 holds t=i/segmentNum, so path[0] is already one step past the start and the last
    /// slot is exactly endPoint; with 100 segments, path[0] is t=0.01. Each point passes through a
    /// Vector2, so its z is stored as 0.
    /// </summary>
    private Vector3[] GetCurve(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];

        for (int i = 1; i <= segmentNum; i++)
        {
            float t = (float)i / (float)segmentNum;
            Vector2 pixel = CalculateCubicBezierPoint(t, startPoint, controlPoint, endPoint);
            path[i - 1] = pixel;
        }
        return path;
    }

    /// <summary>
    /// path[0] is the start and path[i] is t=i/segmentNum, but the last slot is overwritten with
    /// endPoint. With 200 segments, t runs 0, 0.005 … 0.99 and then jumps to 1. Points pass through
    /// a Vector2, so z is 0.
    /// </summary>
    private Vector3[] GetSprial(Vector3 startPoint, Vector3 p1, Vector3 p2, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];
        path[0] = startPoint;
        for (int i = 1; i < segmentNum; i++)
        {
            float t = (float)i / (float)segmentNum;
            Vector2 pixel = Calculate3GradeBezierPoint(t, startPoint, p1, p2, endPoint);
            path[i] = pixel;
        }
        path[segmentNum - 1] = endPoint;
        return path;
    }

    private void SetCurvePath(float rotAngle)
    {

        // The control point is the position minus the offset to the centre, rotated clockwise by
        // rotAngle. At 0 it lands on the centre and the path is straight; larger angles swing it
        // sideways for a stronger bend.
        ctlP = transform.position - (Vector3)RotationMatrix((transform.position - cPointWorld), rotAngle);
        path = GetCurve(transform.position, ctlP, cPointWorld, segmentNum);
    }

    private void SetSprialPath(float rotAngle) {
        // The two control points use opposite rotations of the same offset, scaled by 1.1, which
        // puts them on opposite sides of the line to the centre.
        Sp_ctlPoint1 = transform.position - (Vector3)RotationMatrix((transform.position - cPointWorld), rotAngle) * 1.1f;
        Sp_ctlPoint2 = transform.position - (Vector3)RotationMatrix((transform.position - cPointWorld), -rotAngle) * 1.1f;
        Sp_path = GetSprial(transform.position, Sp_ctlPoint1, Sp_ctlPoint2, cPointWorld, Sp_segmentNum);
    }

    /// <summary>
    /// 改变当前开始时发射方式
    /// </summary>
    /// <param name="mode"></param>
    public void ChangeStartMoveMode(MoveMode mode)
    {
        // Only matters before Start runs, since Start reads StartMmode once to choose and launch
        // the pattern.
        StartMmode = mode;
        
    }

    IEnumerator CloseColShortTime() {
        float closetime = 0.3f;
        selfcol.enabled = false;
        yield return new WaitForSeconds(closetime);
        selfcol.enabled = true;
    }
}
