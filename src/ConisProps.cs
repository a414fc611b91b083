/*
 * A coin pickup that falls, expires after 15 seconds, and on touching the shield shows a brief
 * effect, adds one energy and saves the player data at once.
 */
using UnityEngine;

public class ConisProps : MonoBehaviour
{
    public GameObject Coins_Fx;
    //target Obj
    private RotateAround Shield;
    //Get Item FX generation
    private Transform ConisFxParent;
    public float downspeed = 1f;
    //転がるコインの生存時間
    private float desTime = 15f;

    void Start()
    {
        // Shield stays null when no shield-tagged object exists yet, and then the trigger below
        // never collects this coin.
        if (GameObject.FindGameObjectWithTag(StringManager.Tag_Shield) != null)
        {
            Shield = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield).GetComponentInChildren<RotateAround>();
        }

        ConisFxParent = GameObject.FindGameObjectWithTag(StringManager.Tag_GameView).transform;

        Rigidbody2D rig = transform.GetComponent<Rigidbody2D>();
        // Impulse mode applies downspeed as one instant momentum change, so a body of mass 2
        // starts moving down at 0.5 units per second.
        rig.AddForce(Vector2.down * downspeed, ForceMode2D.Impulse);


        Destroy(gameObject, desTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Shield && Shield != null)
        {

            GameObject OnGetFX = Instantiate(Coins_Fx, transform.position, Quaternion.identity);
            OnGetFX.transform.SetParent(ConisFxParent);
            Destroy(OnGetFX, 0.5f);

            PlayerJson.Instance.AddEnergy(1);
            PlayerJson.Instance.Save();
            Destroy(gameObject);
        }
    }
}
