/*
 * Every frame, sets each SmokePlume on this object to push along the object's forward axis at the
 * given speed, so turning the object turns the push.
 */
using UnityEngine;
using System.Collections.Generic;
using PigeonCoopToolkit.Effects.Trails;

public class ConstForce : MonoBehaviour
{
    public float speed;

    void Start()
    {

    }

    void Update()
    {
        // The list is rebuilt every frame, so plumes added later are included.
        List<SmokePlume> plumes = new List<SmokePlume>(GetComponents<SmokePlume>());
        plumes.ForEach(a =>
         {
             a.ConstantForce = transform.forward * speed;
         });
    }
}
