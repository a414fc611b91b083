/*
 * Fires on Space only while the attached animation is not playing, so the animation's length acts
 * as a reload time. Each shot plays the animation and spawns a projectile at the nozzle's position
 * and rotation.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class TankWeaponController : MonoBehaviour
{
    public TankProjectile ProjectilePrefab;
    public Transform Nozzle;

    private Animation _animation;

    void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    void Update()
    {
        if (!_animation.isPlaying)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                _animation.Play();
                Instantiate(ProjectilePrefab, Nozzle.position, Nozzle.rotation);
            }
        }
    }
}
