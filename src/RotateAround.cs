/*
 * Drives the shield in an orbit around the point where the player stood at Start. Each physics
 * step rescales the velocity from angleSpeed and radius and adds a centripetal force, then mouse
 * input moves the shield in or out and re-measures radius. InCombo and OutCombo swap between the
 * normal and combo trails after a half-second delay.
 */
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public GameObject Normal_Contrail;
    public GameObject Combos_Contrail;

    public SmoothTrail Normal_st;
    public SmoothTrail Combos_st;
    //コンボステータスで2つの軌道を切り替える
    public bool InCombo;
    public bool OutCombo;

    public Vector3 centerpoint;
    public float radius;

    Rigidbody2D body;
    float speed;
    float omga;
    Player player;
    public Vector3 lineSpeed = new Vector3(800, 0, 0);
    //対象オブジェクトの半径
    public float objRadios = 30f;
    public float OffsetSpeed = 1.5f;
    //角速度
    protected float m_angleSpeed = 7f;
    //最大角速度
    protected float m_maxangleSpeed = 12f;

    protected bool m_Rotating;

    public bool isRotating { get { return m_Rotating; } set { m_Rotating = value; } }
    public float angleSpeed { get { return m_angleSpeed; } set { m_angleSpeed = value; } }
    public float maxangleSpeed { get { return m_maxangleSpeed; } set { m_maxangleSpeed = value; } }
    //コンボモードオン判定のタイマー
    private float Intimer;
    //コンボモードオフ判定のタイマー
    private float Outtimer;
    //コンボオン判定の時間
    private float Intime = 0.5f;
    //コンボオフ判定の時間
    private float Outtime = 0.5f;
    /// <summary>
    /// centerpoint is captured once, so the orbit keeps circling the player's starting position;
    /// the shield must start away from that point, because a zero radius is a divisor in
    /// Init_Version_One.
    /// </summary>
    void Start()
    {
        //プレイヤーを見つけて、プレイヤーの周りで回転します
        centerpoint = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).transform.position;
        player = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).GetComponent<Player>();
        //シールドが自転する
        m_Rotating = true;
        body = transform.GetComponent<Rigidbody2D>();
        Init_Version_One();

    }

    private void FixedUpdate()
    {
        if (isRotating)
        {
            // Version_One returns the centripetal force it applied, and PCctl reuses it as the
            // direction for moving in or out.
            Vector3 f = Version_One();
            PCctl(f);
        }

        //コンボオン判定がされているなら
        if (InCombo)
        {
            // While InCombo holds, the combo trail switches on at once, and after Intime (0.5 s)
            // the normal trail is cut and the combo trail gets a 3-second lifetime; the OutCombo
            // branch mirrors this and each branch resets the other's timer.
            Intimer += Time.fixedDeltaTime;

            //コンボオン判定のインターバルがオーバーしたら
            if (Intimer >= Intime)
            {
                Normal_st.TrailData.Lifetime = 0;
                Normal_Contrail.SetActive(false);
                Combos_st.TrailData.Lifetime = 3;
            }
            else
            {
                Combos_Contrail.SetActive(true);
            }
            Outtimer = 0;
        }

        //コンボオフ判定がされているなら
        if (OutCombo)
        {
            Outtimer += Time.fixedDeltaTime;
            //コンボオフ判定のインターバルがオーバーしたら
            if (Outtimer >= Outtime)
            {
                //コンボ軌道のスムージング軽減
                Combos_st.TrailData.Lifetime = 0;
                Combos_Contrail.SetActive(false);
                //ノーマル軌道のスムージング発生
                Normal_st.TrailData.Lifetime = 3;
            }
            else
            {
                Normal_Contrail.SetActive(true);
            }
            Intimer = 0;
        }

    }
    //ターゲットの距離を変更する関数
    private void ChangeTrajectory(Vector3 f, float Off)
    {

        // Position is set directly, bypassing physics, at Off units per second along f; radius is
        // then re-measured so the next step orbits at the new distance.
        transform.position += f.normalized * Off * Time.fixedDeltaTime;

        //半径を再定義します
        radius = (centerpoint - transform.position).magnitude;
    }
    //１
    Vector3 Version_One()
    {
        // v = ω r: the current direction is kept but the speed becomes angleSpeed times radius, so
        // angleSpeed 7 and radius 100 give speed 700.
        body.velocity = body.velocity.normalized * m_angleSpeed * radius;
        speed = body.velocity.magnitude;
        // omga is the centripetal acceleration v²/r, here 700² / 100 = 4900, and f is mass times
        // that, pointing at centerpoint.
        omga = speed * speed / radius;
        Vector3 f = (centerpoint - transform.position).normalized * body.mass * omga;

        body.AddForce(f);

        return f;
    }
    //初期１
    void Init_Version_One()
    {
        radius = (centerpoint - transform.position).magnitude;
        body.velocity = Vector3.right * m_angleSpeed * radius;
        speed = body.velocity.magnitude;
        omga = speed * speed / radius;

    }


    //スマホ操作

    private void PhoneCtl(Vector3 f)
    {
        if (Input.touchCount > 0)
        {
            //画面を押す
            if (Input.touches[0].phase == TouchPhase.Stationary)
            {
                ChangeTrajectory(-f, OffsetSpeed);
            }

        }
        else
        {
            if (radius >= 2 * objRadios)
            {
                ChangeTrajectory(f, OffsetSpeed * 2.5f);
            }
        }
    }
    //PC操作
    private void PCctl(Vector3 f)
    {
        //ギャップ半径
        float gapradius = 450;
        // Holding the left button pushes the shield outward along -f while radius is at most 450;
        // otherwise, unless key 1 is held, it is pulled inward at 2.5 times OffsetSpeed (3.75 per
        // second) down to twice objRadios, 60 by default.
        if (Input.GetMouseButton(0))
        {
            //リミット半径を上回らない
            //プレイヤーの左クリック位置とは反対
            if (radius <= gapradius)
            {
                ChangeTrajectory(-f, OffsetSpeed);
            }
        }
        else
        {
            //1キーを押さない&&半径が対象オブジェクト半径の2倍以上
            //プレイヤーの位置　&&　もっと半径小さいなら　もっと大きくなる方向への移動
            if (!Input.GetKey(KeyCode.Alpha1)&&radius >= 2 * objRadios)
            {           
                    ChangeTrajectory(f, OffsetSpeed * 2.5f);             
            }
        }

        
    }


}
