/*
 * Makes the object pulse in size by adding a sine-driven step to its scale each frame.
 */
using UnityEngine;

public class ScaleSpring : MonoBehaviour
{
    public float speed;
    public float scale;

    private float timer;

    void Update()
    {
        transform.localScale += Vector3.one * Mathf.Sin(timer) * scale*0.001f;
    }

    void LateUpdate()
    {
        // With speed 1 the timer rises 0.02 per frame, so one full pulse takes about 314 frames.
        timer += 0.02f*speed;
    }
}
