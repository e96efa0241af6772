/*
 * Two-page guide panel: Next swaps the panel's sprite to nextSprite and replaces the Next button
 * with Finish; Finish plays the scale tween.
 */
using UnityEngine;

public class GuideFace : MonoBehaviour {

    private UIButton finishBtn;
    private UIButton nextBtn;
    private TweenScale scale;

    public Sprite nextSprite;

	void Awake ()
    {
        finishBtn = transform.Find("finishBtn").GetComponent<UIButton>();
        nextBtn = transform.Find("nextBtn").GetComponent<UIButton>();

        finishBtn.onClick.Add(new EventDelegate(this, "OnFinishClick"));
        nextBtn.onClick.Add(new EventDelegate(this, "OnNextClick"));

        scale = GetComponent<TweenScale>();
    }

    private void OnFinishClick()
    {
        // PlayForward here is the closing animation, and the panel is deactivated once it ends.
        scale.PlayForward();
        StartCoroutine(Menu.HidePanel(gameObject, scale.duration));
    }

    private void OnNextClick()
    {
        nextBtn.gameObject.SetActive(false);
        GetComponent<UI2DSprite>().sprite2D = nextSprite;
        finishBtn.gameObject.SetActive(true);

    }
}
