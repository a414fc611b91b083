/*
 * Keeps the first instance that wakes as a process-wide singleton, optionally kept across scene
 * loads; any later copy destroys its whole GameObject in Awake.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public bool DontDestroyOnLoad = true;
    public bool DontCreateNewWhenBackToThisScene = true;
    public static DontDestroy Instance = null;

    private DontDestroy() { }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            if (DontDestroyOnLoad)
            {
                UnityEngine.Object.DontDestroyOnLoad(this);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
