/*
 * Plays a sound when a shield-tagged collider enters this trigger. Clip 0 plays below a combo of 3
 * and clip 1 from 3 upward.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    Player player;
    AudioSource As;
    public AudioClip[] RotateAudio;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).GetComponent<Player>();
        As = transform.GetComponent<AudioSource>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject go = collision.gameObject;
        if (go.tag==StringManager.Tag_Shield)
        {
            if (player.combo<3)
            {
                // RotateAudio needs at least two clips.
                As.clip = RotateAudio[0];
            }
            else
            {
                As.clip = RotateAudio[1];
            }

            As.Play();
        }
    }

}
