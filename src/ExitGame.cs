/*
 * Quits the application when Escape, the key Unity reports for the Android back button, is
 * pressed; the platform check runs once in Start.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{

    private bool isAndroid;
    
    void Start()
    {
        if (Application.platform==RuntimePlatform.Android)
        {
            isAndroid = true;
        }
    }

    void Update()
    {
        if (isAndroid)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
