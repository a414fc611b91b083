/*
 * An enemy that flies at a center point with a random starting speed and gains speed on every
 * physics step while it is in accelerated mode. When it touches the shield, it adds score and
 * combo and spawns a hit effect that lasts half a second. It then switches to straight mode and
 * leaves along the shield's velocity, and base-class coroutines disable its collider and destroy
 * it. A vibration requested inside the trigger plays once, on the next FixedUpdate.
 */
using UnityEngine;

public class AcceleratedEnemy : EnemyAbs
{
    public float SpeedAdd = 300f;

    public override void Start()
    {
        base.Start();
        startMove(StartMmode);
    }

    void FixedUpdate()
    {
        if (RuningMmode == MoveMode.Accelerated)
        {
            Accelerated();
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
        lookat = centerpoint - this.transform.localPosition;
        // The two tuned fields are scaled by ten, so values of 3 and 5 give a speed between 30 and
        // 50.
        body.velocity = lookat.normalized * Random.Range(Initial_speed_X10 * 10f, Max_Initial_speed_X10 * 10f);
        float subAngle = CalculateAngle(Vector3.down, lookat.normalized);
        this.transform.Rotate(0, 0, subAngle);
    }

    public override void StraightMove()
    {
        toVector = shield.GetComponent<Rigidbody2D>().velocity;
        float angle = CalculateAngle(fromVect, toVector);
        body.velocity = toVector.normalized * (Back_Speed);
        this.transform.Rotate(0, 0, angle);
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

            GameObject go = (GameObject)Instantiate(Hit_Fx, this.transform.position, Quaternion.identity);
            go.transform.SetParent(Hit_Fx_Parent);
            Destroy(go, 0.5f);
            if (player.combo > showCombo)
            {
                GameState.instance.Init_Combo_Fx();
            }
            // The mode changes before StraightMove runs, so FixedUpdate stops accelerating the
            // rebound.
            RuningMmode = MoveMode.Straight;
            StraightMove();
            StartCoroutine(CloseColShortTime());
            StartCoroutine(DestorySelf());
    
        }
    }
    private void Accelerated()
    {
        if (player.isdead)
        {
            return;
        }
        // Adds SpeedAdd per second along the current heading, so 300 with a 0.02 s step adds 6 per
        // step; while the player is dead, the velocity is kept but no longer grows.
        body.velocity += body.velocity.normalized * SpeedAdd * Time.fixedDeltaTime;
    }
}
