/*
 * Gives the audio source a random pitch between the range's Min and Max, once, in Start.
 */
using UnityEngine;
using PigeonCoopToolkit.Utillities;

public class PitchShifter : MonoBehaviour
{
    public Range pitchRange;

    public AudioSource src;

    void Start()
    {
        src.pitch = Random.Range(pitchRange.Min, pitchRange.Max);
    }
}
