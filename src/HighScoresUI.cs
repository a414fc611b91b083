/*
 * Holds two text fields for a high-score row.
 */
using UnityEngine;

using UnityEngine.UI;


public class HighScoresUI : MonoBehaviour
{
    public Text playerName;
    public Text score;
}
