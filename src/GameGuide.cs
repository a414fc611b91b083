/*
 * A state that shows the guide canvas, spawns a shield 100 units above the player and resets the
 * player's death animation flag, then moves to Loadout on a tap after a 0.5 s fade. Exit sets
 * Util.isBackFromStore, and Tick switches to Loadout straight away whenever that flag is true.
 */
using System.Collections;
using UnityEngine;

public class GameGuide : AState
{
    public GameObject shieldPF;
    public Transform shieldParent;
    public Canvas guide;
    public Animator guideanim;
    private GameObject go;
    private Player player;
    public override void Enter(AState from)
    {
        guide.gameObject.SetActive(true);
        Init_Shield_Go();
        player = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).GetComponent<Player>();
        player.GetComponent<Animator>().SetBool("Isdead", false);
    }

    public override void Exit(AState to)
    {
        guide.gameObject.SetActive(false);
        Util.isBackFromStore = true;
    }

    public override string GetName()
    {
        return "GameGuide";
    }

    public override void Tick()
    {
        if (Util.isBackFromStore)
        {
            // While the flag holds, no tap is needed, but the tap check below still runs in the
            // same frame.
            manager.SwitchState("Loadout");
        }
        if (Input.GetMouseButtonDown(0))
        {
            StartCoroutine(GameGuideExit());
        }
    }
    //产生护盾

    void Init_Shield_Go()
    {
        Vector3 pos = GameObject.FindGameObjectWithTag(StringManager.Tag_Player).transform.position+new Vector3(0,100,0);
        go = Instantiate(shieldPF, pos, Quaternion.identity);
        go.transform.SetParent(shieldParent);
        // The character set up is the one stored as used in PlayerJson.
        CharactersManager.instance.SetupCharacter((PlayerJson.Instance.usedCharacter));
    }
    IEnumerator GameGuideExit()
    {
        float animtime = 0.5f;
        guideanim.Play("fade_out_001");
        yield return new WaitForSeconds(animtime);
        manager.SwitchState("Loadout");
    }
}
