/*
 * Enemy that flies at a random speed toward its target and, once near the shield, is pushed back
 * against its heading for a set time. A shield hit adds score, requests a vibration and sends it
 * off along the shield's velocity. base.Start must run before startMove, which uses the body it
 * caches.
 */
using UnityEngine;

public class BackAndForwardEnemy : EnemyAbs
{
    private bool back;
    private float timer;
    private bool flag=true;
    public float mindistance=80f;
    public float back_time=2f;

    public override void Start()
    {
        base.Start();
        startMove(StartMmode);
    }

    void FixedUpdate()
    {
        if (RuningMmode == MoveMode.BackAndForward)
        {
            BackAndForward();
        }

        // A vibration requested by a hit plays on the next physics step and is then cleared, so
        // one hit gives one pulse.
        if ( isVb) {
            Taptic.CallTapticLight();
            isVb=false;
        }
    }

    /// <summary>
    /// Speed is redrawn every step between Initial_speed_X10 × 10 and Max_Initial_speed_X10 × 10.
    /// Once within mindistance, the position moves 30 units per step against lookat until timer
    /// exceeds back_time. The pattern pauses while the player is dead.
    /// </summary>
    private void BackAndForward()
    {
        if (player.isdead) {
            return;
        }
        GameObject shield = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield);
        float distance = Vector3.Distance(shield.transform.position, transform.position);
        body.velocity = body.velocity.normalized * Random.Range(Initial_speed_X10*10,Max_Initial_speed_X10*10);
        if (distance < mindistance )
        {
            back = true;
        }
        if (back && flag)
        {
            int back = 30;
            transform.position -= lookat.normalized * back;
            timer += Time.fixedDeltaTime;
            if (timer >back_time)
            {
                flag = false;
            }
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
        // Reads the Rigidbody2D on the shield object itself, not on a child.
        toVector = shield.GetComponent<Rigidbody2D>().velocity;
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
            // Destruction follows destoryTime seconds after this hit.
            StartCoroutine(DestorySelf());
        }
    }
}
