/*
 * Holds a theme's store data and switches its theme objects so that only the one at PlayerJson's
 * used index is active.
 */
using UnityEngine;

public class Theme : MonoBehaviour
{
    public string themeName;
    public string CoinsCost;
    public GameObject[] themes;
    public Sprite themeIcon;

    public void SetupThemes()
    {
        for (var i = 0; i < themes.Length; i++)
        {
            // An out-of-range index leaves every object inactive.
            themes[i].SetActive(i == PlayerJson.Instance.usedTheme);
        }
    }
}
