/*
 * When an enemy-tagged collider enters, plays the first child AudioSource of that enemy. Renaming
 * the enemy "InEnemy" marks it as played so it is never replayed. The list holds only the entering
 * object during each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemSound : MonoBehaviour
{
    AudioSource As;
    List<GameObject> EnemyList=new List<GameObject>();

  
 
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == StringManager.Tag_Enemy)
        {
            GameObject o = collision.gameObject;
            EnemyList.Add(o);
            foreach (GameObject go in EnemyList)
            {
                if (go.gameObject.name != "InEnemy")
                {
                    As = go.GetComponentInChildren<AudioSource>();
                    As.Play();
                    // The new name is the only record that this enemy's sound has already played.
                    go.gameObject.name = "InEnemy";
                }

            }
            EnemyList.Remove(o);
        }
    }

}
