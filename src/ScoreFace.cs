/*
 * Runs the match HUD: a 210-second clock ticked once a second, team weight totals, the player's
 * weight and kill labels, a live ranking and a crown over the heaviest creature. Start collects
 * every RoleFunction from GameManager's team arrays into one combined list and two team lists.
 * RoleFunction calls the team-weight and rank updates whenever weights change. At zero the clock
 * stops those updates, disables all creatures and the camera follow, and passes the final totals
 * and crown holder to RewardFace and ResultFace.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreFace : MonoBehaviour
{
    UILabel teamALabel;
    UILabel teamBLabel;
    UILabel timerLabel;
    UILabel weightLabel;
    UILabel killLabel;
    TweenAlpha timerSpriteAlpha;
    ResultFace resultFace;
    RewardFace rewardFace;
    GameManager gameManager;
    Transform realRankContainer;
    Transform crown;
    TweenScale crownTweenScale;
    int teamAWeight;
    int teamBWeight;
    RoleFunction crownRoleRf;

    /// <summary>
    /// Holds every creature, and UpdateWeightRank sorts it in place from heaviest to lightest.
    /// </summary>
    List<RoleFunction> rfList=new List<RoleFunction>();


    List<RoleFunction> teamARfList=new List<RoleFunction>();

    List<RoleFunction> teamBRfList=new List<RoleFunction>();

    List<RealRank> realRankList=new List<RealRank>();

    /// <summary>
    /// Seconds left in the match. Weight and rank updates are skipped once it reaches 0, which
    /// freezes the final results.
    /// </summary>
    int timer=210;
    int sec;



    void Start()
    {
        crown=transform.parent.Find("crown");
        crownTweenScale=crown.GetComponent<TweenScale>();
        teamALabel=transform.Find("teamAWeightSprite/teamALabel").GetComponent<UILabel>();
        teamBLabel=transform.Find("teamBWeightSprite/teamBLabel").GetComponent<UILabel>();
        weightLabel=transform.Find("playerInfo/weightLabel").GetComponent<UILabel>();
        killLabel=transform.Find("playerInfo/killLabel").GetComponent<UILabel>();
        timerLabel=transform.Find("timerLabel").GetComponent<UILabel>();
        timerSpriteAlpha=transform.Find("timerSprite").GetComponent<TweenAlpha>();
        resultFace=transform.parent.Find("resultFace").GetComponent<ResultFace>();
        rewardFace=transform.parent.Find("rewardFace").GetComponent<RewardFace>();
        gameManager=transform.parent.parent.GetComponent<GameManager>();
        for(int i=0;i<gameManager.teamA.Length;i++)
        {
            rfList.Add(gameManager.teamA[i].GetComponent<RoleFunction>());
            teamARfList.Add(gameManager.teamA[i].GetComponent<RoleFunction>());

        }
        for(int i=0;i<gameManager.teamB.Length;i++)
        {
            rfList.Add(gameManager.teamB[i].GetComponent<RoleFunction>());
            teamBRfList.Add(gameManager.teamB[i].GetComponent<RoleFunction>());

        }
        realRankContainer=transform.Find("realRankContainer");
        for(int i=0;i<realRankContainer.childCount;i++)
        {
            realRankList.Add(realRankContainer.GetChild(i).GetComponent<RealRank>());

        }
        // The first ranking is drawn after one second. The clock starts immediately and first
        // shows 209 seconds.
        Invoke("UpdateRealRankShow",1);
        InvokeRepeating("UpdateTimer",0,1);
    }

    public void UpdateWeight(int weight)
    {
        if(weight<0)
        {
            weight=0;
        }
        weightLabel.text=weight.ToString();
    }

    public void UpdateKill(int kill)
    {
        killLabel.text=kill.ToString();
    }

    public void UpdateTeamAWeight()
    {
        if(timer<=0)
        {
            return;
        }
        teamAWeight=0;
        // The total is rebuilt from scratch on each call, so repeated calls can't double-count.
        for(int i=0;i<teamARfList.Count;i++)
        {
            
            teamAWeight+=teamARfList[i].curWeight;
        }
        teamALabel.text=teamAWeight.ToString();
    }
    public void UpdateTeamBWeight()
    {
        if(timer<=0)
        {
            return;
        }
        teamBWeight=0;
        for(int i=0;i<teamBRfList.Count;i++)
        {
            teamBWeight+=teamBRfList[i].curWeight;
        }
        teamBLabel.text=teamBWeight.ToString();
    }

    public void UpdateWeightRank()
    {
        if(timer<=0)
        {
            return;
        }
        // Descending bubble sort; creatures with equal weight keep their relative order.
        for(int i=0;i<rfList.Count-1;i++)
        {
            for(int j=0;j<rfList.Count-i-1;j++)
            {
                if(rfList[j].curWeight<rfList[j+1].curWeight)
                {
                    RoleFunction temp=rfList[j];
                    rfList[j]=rfList[j+1];
                    rfList[j+1]=temp;
                }
            }

        }
        UpdateCrownShow();
        UpdateRealRankShow();
    }

    void UpdateRealRankShow()
    {
        // Row i shows the i-th heaviest creature, so realRankContainer needs at least as many
        // children as there are creatures.
        for(int i=0;i<rfList.Count;i++)
        {
            realRankList[i].RealRankShow(rfList[i].nameLabel.text,rfList[i].curWeight,rfList[i].nameLabel.color);
        }

    }
    
    void UpdateCrownShow()
    {
        // The crown moves only when the leader changes; it is reparented to the new leader's name
        // label and grows from zero.
        if(crownRoleRf!=rfList[0])
        {
            crownRoleRf=rfList[0];

            crown.localScale=Vector2.zero;
            crown.parent=rfList[0].nameLabel.transform;
            // Shorter names move the crown right to sit next to the text. A 4-character name gives
            // j = 3 and x = −280 + 50 × 2 = −180; 7 or more characters keep it at −280.
            int j=rfList[0].nameLabel.text.Length-1;
            if(j>=6)
            {
                crown.localPosition=new Vector2(-280,10);
            }
            else
            {
                crown.localPosition=new Vector2(-280+50*(5-j),10);
            }
            crownTweenScale.ResetToBeginning();
            crownTweenScale.PlayForward();
        }
    }

    void UpdateTimer()
    {
        if(timer<=0)
        {
            return;
        }
        timer-=1;
        // Minutes and seconds are zero-padded by hand; for example, 65 seconds shows "01 : 05".
        // The leading "0" assumes fewer than 10 minutes.
        sec=timer%60;
        if(sec<10)
        {
            timerLabel.text="0"+(timer/60).ToString()+" : 0"+sec.ToString();
        }
        else
        {
            timerLabel.text="0"+(timer/60).ToString()+" : "+sec.ToString();
        }

        // At 15 seconds left, the warning tweens start and the clock turns red.
        if(timer==15)
        {
            timerSpriteAlpha.PlayForward();
            timerLabel.color=Color.red;
            timerLabel.GetComponent<TweenScale>().PlayForward();
        }
        else if(timer==0)
        {
            // At zero the music pauses and every creature is stopped before the reward and result
            // screens get the frozen team totals and crown holder.
            transform.parent.GetComponent<AudioSource>().Pause();
            StopAllRole();
            rewardFace.ShowRewardResult(PlayerPrefs.GetString("useRole"),teamAWeight,teamBWeight,crownRoleRf);
            resultFace.ShowResult(teamAWeight,teamBWeight);
            resultFace.ShowScoreInfo(teamARfList,teamBRfList,crownRoleRf);
            timerLabel.GetComponent<TweenScale>().enabled=false;
            timerSpriteAlpha.enabled=false;
            timerLabel.transform.localScale=new Vector3(1,1,1);
            timerLabel.text="00 : 00";
            
        }

    }


    /// <summary>
    /// Each creature is assumed to carry either an AI or a PlayerController; the one found is
    /// disabled along with its RoleFunction.
    /// </summary>
    void StopAllRole()
    {
        transform.parent.GetComponent<CameraFollow>().enabled=false;
        for (int i = 0; i < rfList.Count; i++)
        {
            rfList[i].enabled=false;
            if(rfList[i].GetComponent<AI>())
            {
                rfList[i].GetComponent<AI>().enabled=false;            
                
            }
            else
            {
                rfList[i].GetComponent<PlayerController>().enabled=false;
            }
        }

    }
    
}
