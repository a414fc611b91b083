/*
 * A speed pickup that expires after 25 seconds and, when the shield touches it, shows a
 * half-second effect and raises the shield's angular speed by 0.7.
 */
using UnityEngine;

public class SpeedAddProps : MonoBehaviour
{

    public GameObject Get_Item_Fx;
    //target Obj
    private RotateAround Shield;
    //Get Item FX generation
    private Transform Get_Item_Fx_Parent;

    void Start()
    {
        if (GameObject.FindGameObjectWithTag(StringManager.Tag_Shield) != null)
        {
            Shield = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield).GetComponentInChildren<RotateAround>();
        }

        Get_Item_Fx_Parent = GameObject.FindGameObjectWithTag(StringManager.Tag_GameView).GetComponent<Transform>();

        Destroy(gameObject,25f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Shield && Shield != null)
        {
            //Speed Add Value
            float AddSpeed = 0.7f;

            GameObject OnGetFX = Instantiate(Get_Item_Fx, transform.position, Quaternion.identity);
            OnGetFX.transform.SetParent(Get_Item_Fx_Parent);
            Destroy(OnGetFX, 0.5f);

            // The cap is checked before adding, so the speed can pass maxangleSpeed by less than
            // 0.7: from 11.9 with cap 12 it becomes 12.6, and further pickups then add nothing.
            if (Shield.angleSpeed < Shield.maxangleSpeed)
            {
                Shield.angleSpeed += AddSpeed;
            }
            Destroy(gameObject);
        }
    }
}
