/*
 * While the left mouse button is held, turns on emission for every listed trail and places this
 * object under the cursor; releasing the button stops emission.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;
using System.Collections.Generic;

public class MouseFollower : MonoBehaviour
{
    public List<TrailRenderer_Base> Trails;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Trails.ForEach(a => a.Emit = true);
            // The 0.01 offset puts the point just in front of the near clip plane so it stays
            // visible.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane + 0.01f));
        }
        else
        {
            Trails.ForEach(a => a.Emit = false);
        }
    }
}
