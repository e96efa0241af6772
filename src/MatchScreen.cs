/*
 * Sizes the attached widget to the screen's aspect ratio; the first build scene also starts
 * analytics and loads Menu after 1.5 seconds.
 */
using UnityEngine;

public class MatchScreen : MonoBehaviour
{
    void Start()
    {
        UIWidget widget=GetComponent<UIWidget>();
        float ratio= (float)Screen.height / Screen.width;
        // For example, a 1920x1080 screen gives a ratio of 0.5625, so a height of 720 gives a
        // width of 1280.
        widget.width= Mathf.CeilToInt(widget.height / ratio);

        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex==0)
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "GooglePlay");
            Invoke("LoadScene", 1.5f);
        }

    }

    void LoadScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Menu");
    }
}
