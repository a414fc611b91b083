/*
 * Destroys its own game object lifetime seconds after Start.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float lifetime;
	
	void Start()
    {
        Invoke("DestroyMe", lifetime);
	}

    void DestroyMe()
    {
        Destroy(gameObject);
    }
}
