/*
 * Keeps itself across scene loads and reports app pause, resume and quit to the analytics SDK.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }


    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }


    }
    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
