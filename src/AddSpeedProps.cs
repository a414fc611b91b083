/*
 * A pickup that reacts to the object named as the shield rather than to the shield tag. On contact
 * it plays a half-second effect under the game view, raises the shield's angular speed, and
 * removes itself. Start caches the shield's RotateAround only if a tagged shield exists.
 */
using UnityEngine;

public class AddSpeedProps : MonoBehaviour
{
    public GameObject Get_Item_Fx;

    RotateAround Shield;
    Transform Get_Item_Fx_Parent;
    void Start()
    {
        if (GameObject.FindGameObjectWithTag(StringManager.Tag_Shield) != null)
        {
            Shield = GameObject.FindGameObjectWithTag(StringManager.Tag_Shield).GetComponent<RotateAround>();
        }
        Get_Item_Fx_Parent = GameObject.FindGameObjectWithTag(StringManager.Tag_GameView).GetComponent<Transform>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == StringManager.Shield && Shield != null)
        {
            float addSpeed = 0.9f;
            GameObject go = (GameObject)Instantiate(Get_Item_Fx, this.transform.position, Quaternion.identity);
            go.transform.SetParent(Get_Item_Fx_Parent);
            Destroy(go, 0.5f);
            // The limit is checked before the 0.9 is added, so with a maximum of 5 a speed of 4.5
            // becomes 5.4.
            if (Shield.angleSpeed < Shield.maxangleSpeed)
            {
                Shield.angleSpeed += addSpeed;
            }
            Destroy(this.gameObject);
        }
    }
}
