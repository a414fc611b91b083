/*
 * Sets the attached camera's orthographic size once, from the screen width and height.
 */
using UnityEngine;

public class CameraSize : MonoBehaviour
{
    float sceneHigh, scenewidth;
    Camera cm;
    void Start()
    {
        sceneHigh = Screen.height;
        scenewidth = Screen.width;

        cm = transform.GetComponent<Camera>();

        // For example, a 630 by 1260 screen gives 0.5 * 100 = 50.
        cm.orthographicSize = scenewidth / sceneHigh * (scenewidth / 6.3f);

    }

}
