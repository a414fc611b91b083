/*
 * Mirrors the vibration setting every frame by keeping one of two objects active: the vibrate
 * object when vibration is on, the other when it is off.
 */
using UnityEngine;

public class controlRADSShow : MonoBehaviour
{

    public GameObject Vibrate_obj;
    public GameObject No_Vibrate_obj;

    void Update()
    {
        if (PlayerJson.Instance.isOpenVibrate())
        {
            Vibrate_obj.SetActive(true);
            No_Vibrate_obj.SetActive(false);
        }
        else
        {
            Vibrate_obj.SetActive(false);
            No_Vibrate_obj.SetActive(true);
        }
    }
}
