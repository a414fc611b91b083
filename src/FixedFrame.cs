/*
 * Sets the application-wide frame rate cap from targetFrameRate on Awake.
 */
using UnityEngine;

public class FixedFrame : MonoBehaviour
{
    public int targetFrameRate = 60;
    private void Awake()
    {
        Application.targetFrameRate = targetFrameRate;
    }
}
