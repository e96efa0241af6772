/*
 * Shows the post-match reward panel and updates saved progress. ShowRewardResult scales the panel
 * in, then GetComponents loads Lv and exp from PlayerPrefs, reads the level table and finds the
 * widgets. Gold comes from the current level's row, chosen by win or loss and by whether the
 * player was MVP, and is added to the saved total. GetExp then applies a fixed experience gain.
 * Finally the player's skin prefab is placed in the head frame, and confirming opens the results
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RewardFace : MonoBehaviour
{
    UISprite resultSprite;
    UIButton confirmBtn;
    GameObject _resultFace;
    Transform headFrame;
    UILabel LvLabel;
    UILabel goldLabel;
    UILabel expLabel;
    UISlider expSlider;
    AudioSource _audio;
    int Lv;
    int exp;
    /// <summary>
    /// Experience granted after every match, whatever the outcome.
    /// </summary>
    int addExp = 20;
    string[] LvDataArray;
    List<LvData> LvDataList = new List<LvData>();
    /// <summary>
    /// One parsed row of the level table, with fields in column order.
    /// </summary>
    struct LvData
    {
        public int Lv;
        public int upLvNeedExp;
        public int winMvpGold;
        public int winGold;
        public int failedMvpGold;
        public int failedGold;
    }
    void GetComponents()
    {
        Lv = PlayerPrefs.GetInt("Lv");
        exp = PlayerPrefs.GetInt("exp");
        ReadLvData();
        _resultFace = transform.parent.Find("resultFace").gameObject;
        transform.parent.Find("mark").gameObject.SetActive(true);
        headFrame = transform.Find("headFrame");
        resultSprite = transform.Find("resultSprite").GetComponent<UISprite>();
        confirmBtn = transform.Find("confirmBtn").GetComponent<UIButton>();
        confirmBtn.onClick.Add(new EventDelegate(this, "OnConfirmClick"));
        LvLabel = transform.Find("lvLabel").GetComponent<UILabel>();
        goldLabel = transform.Find("goldLabel").GetComponent<UILabel>();
        expLabel = transform.Find("exp/expLabel").GetComponent<UILabel>();
        expSlider = transform.Find("exp/expSlider").GetComponent<UISlider>();
        _audio = GetComponent<AudioSource>();
    }
    public void ShowRewardResult(string skinName, int teamAWeight, int teamBWeight, RoleFunction mvpRf)
    {
        gameObject.SetActive(true);
        GetComponent<TweenScale>().PlayForward();
        GetComponents();
        int gold = 0;
        if (teamAWeight > teamBWeight)
        {
            MusicManager._instance.SoundManager(_audio, 5);
            resultSprite.spriteName = "结算奖励界面_胜利";
            resultSprite.MakePixelPerfect();
            if (mvpRf.isPlayer)
            {
                // Rows are zero-based while levels start at 1, so row Lv - 1 holds the current
                // level and Lv must be at least 1 here.
                gold = LvDataList[Lv - 1].winMvpGold;
            }
            else
            {
                gold = LvDataList[Lv - 1].winGold;
            }
        }
        else
        {
            MusicManager._instance.SoundManager(_audio, 6);
            resultSprite.spriteName = "结算界面_失败";
            resultSprite.MakePixelPerfect();
            if (mvpRf.isPlayer)
            {
                gold = LvDataList[Lv - 1].failedMvpGold;
            }
            else
            {
                gold = LvDataList[Lv - 1].failedGold;
            }
        }
        goldLabel.text = "x" + gold;
        PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + gold);
        GetExp(addExp);
        if (skinName == "role_1")
        {
            if (FindObjectOfType<UIRoot>().transform.Find("bg").localScale.x == -1)
            {

                skinName = "role_2";
            }
        }
        GameObject temp = Instantiate(Resources.Load("Prefab/shop/" + skinName, typeof(GameObject)), headFrame) as GameObject;
        temp.transform.localEulerAngles = new Vector3(0, 0, -90);
        temp.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        // The prefab and its first child are drawn one depth above this panel, so they render on
        // top of it.
        temp.GetComponent<UIWidget>().depth = GetComponent<UIWidget>().depth + 1;
        temp.transform.GetChild(0).GetComponent<UIWidget>().depth = GetComponent<UIWidget>().depth + 1;
    }
    void OnConfirmClick()
    {
        _resultFace.SetActive(true);
    }
    private void ReadLvData()
    {
        LvDataArray = Resources.Load("LvData", typeof(TextAsset)).ToString().Split('\n');
        for (int i = 1; i < LvDataArray.Length; i++)
        {
            string[] Array = LvDataArray[i].Split(',');
            LvData LvData;
            LvData.Lv = int.Parse(Array[0]);
            LvData.upLvNeedExp = int.Parse(Array[1]);
            LvData.winMvpGold = int.Parse(Array[2]);
            LvData.winGold = int.Parse(Array[3]);
            LvData.failedMvpGold = int.Parse(Array[4]);
            LvData.failedGold = int.Parse(Array[5]);
            LvDataList.Add(LvData);
            // Reading stops after the row for level Lv + 1, so a level-up in GetExp can read the
            // next level's requirement from the list.
            if (Lv + 1 == LvData.Lv)
            {
                break;
            }
        }
    }

    private void GetExp(int addExp)
    {
        // LvDataArray.Length - 1 is the number of data lines, so reaching the last listed level
        // shows "0/0" and returns without saving exp.
        if (Lv == LvDataArray.Length - 1)
        {
            expLabel.text = "0/0";
            LvLabel.text = "Lv." + Lv;
            return;
        }
        // For example, at Lv 3 with 90 exp and a requirement of 100, adding 20 gives 110, so Lv
        // becomes 4 and 10 exp carries over. At most one level is gained per call.
        if (addExp + exp >= LvDataList[Lv - 1].upLvNeedExp)
        {
            Lv++;
            // After the increment, row Lv - 2 is the level just left, and its requirement is
            // subtracted from the total.
            exp = addExp + exp - LvDataList[Lv - 2].upLvNeedExp;
            PlayerPrefs.SetInt("Lv", Lv);
            if (Lv == LvDataArray.Length - 1)
            {
                // Reaching the top level discards any leftover exp.
                exp = 0;
            }
        }
        else
        {
            exp = addExp + exp;
        }
        // The float cast avoids integer division, so 10 exp out of 200 fills the slider to 0.05
        // instead of 0.
        expSlider.value = (float)exp / LvDataList[Lv - 1].upLvNeedExp;
        expLabel.text = exp + "/" + LvDataList[Lv - 1].upLvNeedExp;
        LvLabel.text = "Lv." + Lv;
        PlayerPrefs.SetInt("exp", exp);
        PlayerPrefs.SetInt("upLvNeedExp", LvDataList[Lv - 1].upLvNeedExp);
    }
}
