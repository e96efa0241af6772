/*
 * Shows one live ranking row's name, colour and weight; RealRankShow relies on the labels cached
 * in Awake.
 */
using UnityEngine;

public class RealRank : MonoBehaviour
{
    UILabel nameLabel;
    UILabel weightLabel;
    private void Awake()
    {
        nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
        weightLabel = transform.Find("killsLabel").GetComponent<UILabel>();
    }
    public void RealRankShow(string name, int weight, Color color)
    {
        nameLabel.text = name;
        // Negative weights display as 0, so -3 shows "0".
        if (weight < 0)
        {
            weight = 0;
        }
        weightLabel.text = weight.ToString();
        nameLabel.color = color;
    }
}
