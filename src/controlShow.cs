/*
 * On enable, stays visible only when a revive ad is ready; otherwise it hides itself and reports a
 * failed resurrection to GameState.
 */
using UnityEngine;


public class controlShow : MonoBehaviour
{

    private void OnEnable()
    {
        if (YoMob.instance.ifCanShowRebornAD())
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            GameState.instance.FailedResurrection();
        }
    }
}
