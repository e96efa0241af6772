/*
 * Runs the end-of-match results panel. Awake hooks the back and restart buttons to load the Menu
 * or Game scene, gathers the score rows and hides the panel. When the panel is first shown, Start
 * slides it in. ShowResult sets the two team weights and the outcome sprite, and ShowScoreInfo
 * fills one row per role.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ResultFace : MonoBehaviour
{
    TweenPosition tweenPos;
    UIButton backBtn;
    UIButton restartBtn;
    UILabel teamAWeightLabel;
    UILabel teamBWeightLabel;
    UISprite resultSprite;
    List<Transform> teamAResultInfo = new List<Transform>();
    List<Transform> teamBResultInfo = new List<Transform>();
    private void Awake()
    {
        backBtn = transform.Find("backBtn").GetComponent<UIButton>();
        restartBtn = transform.Find("restartBtn").GetComponent<UIButton>();
        backBtn.onClick.Add(new EventDelegate(this, "OnBackClick"));
        restartBtn.onClick.Add(new EventDelegate(this, "OnRestartClick"));
        teamAWeightLabel = transform.Find("teamAWeightLabel").GetComponent<UILabel>();
        teamBWeightLabel = transform.Find("teamBWeightLabel").GetComponent<UILabel>();
        resultSprite = transform.Find("resultSprite").GetComponent<UISprite>();
        // The first ten children are taken as score rows in order: indices 0–4 belong to team A
        // and 5–9 to team B. ShowScoreInfo therefore expects at most five roles per team.
        for (int i = 0; i < 10; i++)
        {
            if (i < 5)
            {
                teamAResultInfo.Add(transform.GetChild(i));
            }
            else
            {
                teamBResultInfo.Add(transform.GetChild(i));
            }
        }
        // Because the panel is hidden here, Start and its slide-in tween wait until the panel is
        // activated later.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        tweenPos = GetComponent<TweenPosition>();
        tweenPos.PlayForward();
    }
    void OnBackClick()
    {
        SceneManager.LoadSceneAsync("Menu");
    }
    void OnRestartClick()
    {
        SceneManager.LoadSceneAsync("Game");
    }
    public void ShowResult(int teamAWeight, int teamBWeight)
    {
        teamAWeightLabel.text = teamAWeight.ToString();
        teamBWeightLabel.text = teamBWeight.ToString();
        // Equal weights take the else branch and show the same sprite as a team A loss.
        if (teamAWeight > teamBWeight)
        {
            resultSprite.spriteName = "结算界面_胜利";
        }
        else
        {
            resultSprite.spriteName = "结算界面_失败";
        }
    }
    public void ShowScoreInfo(List<RoleFunction> teamAList, List<RoleFunction> teamBList, RoleFunction mvpRf)
    {
        for (int i = 0; i < teamAList.Count; i++)
        {
            // The MVP is found by comparing each entry by reference with the role passed in.
            bool mvp = teamAList[i] == mvpRf;
            teamAResultInfo[i].GetComponent<ScoreInfo>().ShowResultInfo(teamAList[i].codeName, teamAList[i].nameLabel.text, teamAList[i].curWeight.ToString(), teamAList[i].kills.ToString(), mvp);
            // Only team A rows can get the red frame marking the player's role.
            if (teamAList[i].isPlayer)
            {
                Instantiate(Resources.Load("Prefab/resultFaceRedFrame", typeof(GameObject)), teamAResultInfo[i]);
            }
        }
        for (int i = 0; i < teamBList.Count; i++)
        {
            bool mvp = teamBList[i] == mvpRf;
            teamBResultInfo[i].GetComponent<ScoreInfo>().ShowResultInfo(teamBList[i].codeName, teamBList[i].nameLabel.text, teamBList[i].curWeight.ToString(), teamBList[i].kills.ToString(), mvp);

        }
    }
}
