/*
 * Caches the title, condition and state labels of one achievement row, found by fixed child paths
 * under this object when it wakes.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
    private UILabel titleLabel;
    private UILabel conditionLabel;
    private UILabel stateLabel;
    private UISprite cupSprite;

    private void Awake()
    {
        titleLabel=transform.Find("title/titleLabel").GetComponent<UILabel>();
        conditionLabel=transform.Find("conditionLabel").GetComponent<UILabel>();
        stateLabel=transform.Find("state/stateLabel").GetComponent<UILabel>();
    }
}
