using UnityEngine;

public class BuildBridge : MonoBehaviour
{    
    // Use this for initialization
    void Awake()
    {
    }

    public static void DisableAdmobReporting()
    {
        #if UNITY_IPHONE

        #else
        Debug.Log("DISABLE ADMOB PLEASE");
        #endif
    }
}
