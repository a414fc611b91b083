/*
 * Holds the data for one selectable character: its name, coin cost and icon sprite.
 */
using UnityEngine;

public class Characters : MonoBehaviour
{
    public string characterName;

    public int CoinsCost ;

    public Sprite characterIcon;
}
