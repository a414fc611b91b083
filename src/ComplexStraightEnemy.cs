/*
 * Enemy that alternates a fast phase at a random speed with a phase at speed 1, and reflects off
 * the shield like the other EnemyAbs subclasses. base.Start runs first because startMove uses the
 * cached body.
 */
using UnityEngine;

public class ComplexStraightEnemy : EnemyAbs
{
    private float compx_Timer;
    public float compx_Time = 2f;

    public override void Start()
    {
        base.Start();
        startMove(StartMmode);
    }

    void FixedUpdate()
    {
        
        if (RuningMmode == MoveMode.ComplexStraight)
            {
                ComplexStraight();
            }
        if (isVb)
        {
            Taptic.CallTapticLight();
            isVb = false;
        }
    }

    /// <summary>
    /// With compx_Time 2, it runs fast for 2 s with the speed redrawn every step, then at speed 1
    /// until the timer passes a threshold drawn anew each step between 3.2 s and 4.4 s. While the
    /// player is dead the pattern pauses and the velocity stays as it was.
    /// </summary>
    private void ComplexStraight()
    {
        if (player.isdead) {
            return;
        }
        compx_Timer += Time.fixedDeltaTime;
        if (compx_Timer > compx_Time)
        {
            body.velocity = body.velocity.normalized;
            if (compx_Timer > Random.Range(compx_Time * 1.6f, compx_Time * 2.2f))
            {
                compx_Timer = 0;
            }
        }
        else
        {
            body.velocity = body.velocity.normalized * Random.Range(Initial_speed_X10 * 10, Max_Initial_speed_X10 * 10);
        }
    }

    public override void startMove(MoveMode mode)
    {
        RuningMmode = mode;
        lookat = centerpoint - transform.localPosition;
        body.velocity = lookat.normalized * Random.Range(Initial_speed_X10 * 10, Max_Initial_speed_X10 * 10);
        float turn = CalculateAngle(Vector3.down, lookat.normalized);
        transform.Rotate(0, 0, turn);
    }

    public override void StraightMove()
    {
        // Takes the velocity of the first Rigidbody2D found on the shield or its children.
        toVector = shield.GetComponentInChildren<Rigidbody2D>().velocity;
        float angle = CalculateAngle(fromVect, toVector);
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
}
