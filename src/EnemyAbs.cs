/*
 * Base for enemy objects. Start caches the player, shield, effect parent, body, collider and audio
 * source, and captures the player's position once as ViewCenter. Subclasses override Start, call
 * base.Start first, then launch with startMove. Their FixedUpdate runs the pattern for
 * RuningMmode, and their shield trigger handlers add score, switch to Straight, reflect with
 * StraightMove, and start CloseColShortTime and DestorySelf. The class also supplies signed-angle,
 * 2D rotation and cubic Bézier helpers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class EnemyAbs : MonoBehaviour
{
    public enum MoveMode
    {
        Straight = 0,
        Curve,
        Fold,
        BackAndForward,
        FadeIn,
        Accelerated,
        ComplexStraight,
        FadeOut,
        Sprial
    }

    public MoveMode StartMmode;
    public MoveMode RuningMmode;
    public GameObject Hit_Fx;
    protected float vbtimer;
    protected bool isVb;

    /// <summary>
    /// The combo effect appears only when player.combo is above this value, so with 2 it needs a
    /// combo of at least 3.
    /// </summary>
    protected int showCombo=2;

    //速度
    public float Initial_speed_X10 = 20;
    public float Max_Initial_speed_X10 = 30;
    public float Back_Speed = 700f;
    /// <summary>
    /// Seconds from the start of DestorySelf, which subclasses start on a shield hit, until
    /// destruction.
    /// </summary>
    public float destoryTime = 6f;
    public float vbtime = 0.2f;
    //射击目标，敌人的质心默认不发生移动[0,0,0]
    [HideInInspector]
    public Vector3 centerpoint = Vector3.zero;
    [HideInInspector]
    public List<Collider2D> allCol = new List<Collider2D>();
    [HideInInspector]
    private Vector3 cPointWorld;
    /// <summary>
    /// Copied from the player's position once in Start; later player movement does not change it.
    /// </summary>
    public Vector3 ViewCenter { get { return cPointWorld; } }
    [HideInInspector]
    public Player player;
    [HideInInspector]
    public GameObject shield;
    [HideInInspector]
    public Rigidbody2D body;
    [HideInInspector]
    public Collider2D selfcol;
    [HideInInspector]
    public GameObject[] allEnemy;
    [HideInInspector]
    public Vector3 lookat;
    [HideInInspector]
    public Vector3 fromVect;
    [HideInInspector]
    public Vector3 toVector;
    [HideInInspector]
    public Image Img;
    [HideInInspector]
    public Transform Hit_Fx_Parent;
    [HideInInspector]
    public AudioSource As;

    //继承敌人时实现的方法

    public abstract void startMove(MoveMode mode);
    public abstract void OnTriggerEnter2D(Collider2D collision);
    public abstract void StraightMove();

    /// <summary>
    /// Subclass overrides must call this first, since startMove and path setup read the body and
    /// ViewCenter it sets.
    /// </summary>
    public virtual void Start()
    {
        player = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).GetComponent<Player>();
        cPointWorld = player.transform.position;
        shield = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield);
        Hit_Fx_Parent = GameObject.FindGameObjectWithTag(StringManager.Tag_GameView).GetComponent<Transform>();
        body = transform.GetComponent<Rigidbody2D>();
        selfcol = transform.GetComponent<Collider2D>();
        As = transform.GetComponent<AudioSource>();
    }

    public void PlaySound()
    {
        As.Play();
    }

    public void SetStartMoveMode(MoveMode mode)
    {
        StartMmode = mode;

    }
    /// <summary>
    /// 定时自我销毁
    /// </summary>
    /// <returns></returns>
    public IEnumerator DestorySelf()
    {
        yield return new WaitForSeconds(destoryTime);
        Destroy(gameObject);
        // This still runs after Destroy, because the object is only removed at the end of the
        // frame.
        GameState.instance.EnemyNum--;
    }

    /// <summary>
    /// Turns the collider off for 0.5 s so the object, while leaving the shield, cannot trigger it
    /// again straight away.
    /// </summary>
    public IEnumerator CloseColShortTime()
    {
        float closetime = 0.5f;
        selfcol.enabled = false;
        yield return new WaitForSeconds(closetime);
        selfcol.enabled = true;
    }

    /// <summary>
    /// 计算向量之间夹角
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    public float CalculateAngle(Vector3 from, Vector3 to)
    {
        // Signed result in degrees: Vector3.Angle gives 0 to 180, and the z of the cross product
        // makes it positive for counterclockwise. From (1,0,0) to (0,1,0) gives +90, and parallel
        // vectors give a positive angle because Mathf.Sign(0) is 1.
        float angle = Vector3.Angle(from.normalized, to.normalized);
        var norm = Vector3.Cross(from.normalized, to.normalized);
        angle *= Mathf.Sign(Vector3.Dot(norm, Vector3.forward));
        return angle;
    }

    /// <summary>
    /// 计算旋转矩阵 v:向量 angle:角度
    /// </summary>
    /// <param name="v"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public Vector2 RotationMatrix(Vector2 v, float angle)
    {
        // The rotation is clockwise for positive angles: (1,0) at 90 gives about (0,-1).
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
    /// 三阶贝赛尔曲线点位置
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <returns></returns>
    public Vector3 Calculate3GradeBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // Weights are (1-t)³, 3(1-t)²t, 3(1-t)t² and t³, so t=0 gives p0 and t=1 gives p3.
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
    /// 三阶贝赛尔曲线 关键点
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="endPoint"></param>
    /// <param name="segmentNum"></param>
    /// <returns></returns>
    public Vector3[] GetSprial(Vector3 startPoint, Vector3 p1, Vector3 p2, Vector3 endPoint, int segmentNum)
    {
        // path[0] is the start and path[i] is t=i/segmentNum, but the last slot is overwritten
        // with endPoint. With 200 segments, t runs 0 … 0.99 and then 1, and z is stored as 0
        // because points pass through a Vector2.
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




}
