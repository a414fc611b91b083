/*
 * Acts as a one-shot start target. When a shield-tagged collider enters, it hides its image,
 * spawns a stone under the given parent and counts the hit in a static total that every instance
 * shares.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartGameTrig : MonoBehaviour
{
    public Image img;
    public GameObject StartStonePF;
    public Transform StartStoneTrans;

    protected static int m_hitnum;

    public static int Hitnum { get { return m_hitnum; } }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Shield)
        {
            img.gameObject.SetActive(false);
            var stone = Instantiate(StartStonePF, transform.position, Quaternion.identity);
            stone.transform.SetParent(StartStoneTrans);
            // Disabling its own collider stops the same target from counting twice.
            transform.GetComponent<CircleCollider2D>().enabled = false;
            m_hitnum++;
        }
    }

    public static void ResetHitnum(int num = 0)
    {
        m_hitnum = num;
    }
}
