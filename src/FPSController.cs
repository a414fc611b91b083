/*
 * Sets the running and firing animator flags from the W and Space keys, and moves forward at
 * moveSpeed per second while W is held.
 */
using UnityEngine;

public class FPSController : MonoBehaviour
{
    public Animator CamAnimator;
    public Animator WeaponAnimator;

    public float moveSpeed;
    void Start()
    {

    }

    void Update()
    {
        CamAnimator.SetBool("Running", Input.GetKey(KeyCode.W));
        WeaponAnimator.SetBool("Fire", Input.GetKey(KeyCode.Space));

        if (Input.GetKey(KeyCode.W))
        {
            transform.position += transform.forward * moveSpeed * Time.deltaTime;
        }
    }
}
