/*
 * Runs the character store. Start labels each character as owned or with its price, Update
 * refreshes the energy total each frame, and buttons call BuyCharacters with an index. Buying and
 * switching both write the chosen character to PlayerJson and save it. Closing plays the click
 * sound, sets the return flag and reloads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoreManager : MonoBehaviour
{
    public Text coinsText;
    /// <summary>
    /// Parallel to character: label i shows the price or the ownership of character[i].
    /// </summary>
    public Text[] characterConisCost;
    public Characters[] character;

	void Start ()
    {
        InitUI();
	}
	
	void Update ()
    {
        UpdateUI();
	}


    public void BuyCharacters(int index)
    {
        Characters c = character[index];
        if (!PlayerJson.Instance.characters.Contains(c.name))
        {
            Buy(c.name, c.CoinsCost);
        }
        else
        {
            // The index comes from the name's last character only; for example, a name ending in
            // '3' gives 3 - 1 = 2.
            ChangeCharacter(int.Parse(c.name.Substring(c.name.Length - 1)) - 1);
            CloseStore();
        }
    }

    private void UpdateUI()
    {
        coinsText.text = "X" + PlayerJson.Instance.energy.ToString();
    }
    
    private void InitUI()
    {
        for (int i = 0; i < character.Length; i++)
        {
            bool hasCharacter = PlayerJson.Instance.characters.Contains(character[i].name);
            if (!hasCharacter)
            {
                characterConisCost[i].text = "X" + character[i].CoinsCost.ToString();
            }
            else
            {
                characterConisCost[i].text = "Own";
            }
        }
    }
  
    public void CloseStore()
    {
        Util.isBackFromStore = true;
        StartCoroutine(M_CloseStor());
    }

    IEnumerator M_CloseStor()
    {
        AudioManager.instance.PlayButtonAudio();
        // Waits 0.2 seconds after starting the click sound before loading build index 0.
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadScene(0);
    }

    private void Buy(string name, int cost)
    {
        // A successful purchase also selects the new character, but the store stays open.
        if (PlayerJson.Instance.isEnoughEnergy(cost))
        {
            PlayerJson.Instance.AddCharacter(name);
            PlayerJson.Instance.usedCharacter = int.Parse(name.Substring(name.Length - 1)) - 1;
            PlayerJson.Instance.Save();
        }
        else
        {
            Debug.Log("金币不足");
        }
    }

    private void ChangeCharacter(int index)
    {
        PlayerJson.Instance.usedCharacter = index;
        PlayerJson.Instance.Save();
    }
}
