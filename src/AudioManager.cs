/*
 * Plays a button click sound through a static instance that Start assigns, so calls made before
 * Start find it null.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager instance;
    public AudioSource button_Audio;

    void Start()
    {
        instance = this;
    }

    void Update()
    {

    }

    public void PlayButtonAudio()
    {
        button_Audio.Play();
    }
}
