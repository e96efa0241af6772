/*
 * Fills one scoreboard row with a name, its colour, and weight, kill and death counts.
 */
using UnityEngine;

public class Rank : MonoBehaviour
{
    UILabel nameLabel;
    UILabel weightLabel;
    UILabel killCountLabel;
    UILabel deathCountLabel;
    public void UpdateShow(string name, Color nameColor, int weight, int killCount, int deathCount)
    {
        // Labels are looked up again on every call instead of being cached, so no setup step has
        // to run before UpdateShow.
        nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
        weightLabel = transform.Find("weightLabel").GetComponent<UILabel>();
        killCountLabel = transform.Find("killCountLabel").GetComponent<UILabel>();
        deathCountLabel = transform.Find("deathCountLabel").GetComponent<UILabel>();
        nameLabel.text = name;
        nameLabel.color = nameColor;
        weightLabel.text = weight.ToString();
        killCountLabel.text = killCount.ToString();
        deathCountLabel.text = deathCount.ToString();
    }
}
