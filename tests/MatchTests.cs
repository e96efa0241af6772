/*
 * Plays whole matches through the Play helpers. Each test starts from a fresh profile with ToGame
 * and drives the player with taps, stick moves and waits. It then reads back role fields, the team
 * lists from GameManager, and the labels of the score, reward and result faces. Several tests set
 * positions with Place or call detection and damage methods directly, so a case arises at once
 * instead of waiting for play to reach it. ToGame seeds Random, which keeps bot moves repeatable
 * from run to run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : Play
{
    /// <summary>
    /// Team A comes first and team B second, so indices 0 to 4 are team A and 5 to 9 are team B.
    /// The player, at team A slot 2, is index 2 here, and the result rows and MVP checks below
    /// depend on that. The array is rebuilt on each read.
    /// </summary>
    static RoleFunction[] All { get { return Manager.teamA.Concat(Manager.teamB).Select(t => t.GetComponent<RoleFunction>()).ToArray(); } }

    [Fact]
    public void MatchSetsUpFiveASideWithThePlayerInTeamA()
    {
        // The role is owned and chosen before the start tap, so the match spawns the player as
        // role_3 rather than the default.
        ToGame(1, () => { PlayerPrefs.SetInt("role_3", 1); PlayerPrefs.SetString("useRole", "role_3"); });
        Assert.Equal("player", Manager.teamA[2].name);
        Assert.Equal("role_3", Me.codeName);
        Assert.Equal(new Vector3(-400, 0, 0), Me.transform.localPosition);
        // Team A lines up about x = -400 and team B about x = +400, each within five units.
        Assert.All(Manager.teamA, t => Assert.InRange(t.localPosition.x, -405, -395));
        Assert.All(Manager.teamB, t => Assert.InRange(t.localPosition.x, 395, 405));
        Assert.All(Manager.teamB, t => Assert.Equal("TeamB", t.tag));
        Assert.Equal(PlayerPrefs.GetString("name"), Me.nameLabel.text);
        Assert.Equal(Color.black, Me.nameLabel.color);
        // Teammate names are green, opponent names red and the player's own name black.
        Assert.Equal(new Color(0, 0.65f, 0.13f, 1), Manager.teamA[0].GetComponent<RoleFunction>().nameLabel.color);
        Assert.Equal(new Color(0.9f, 0.13f, 0.13f, 1), Bot(0).nameLabel.color);
        Assert.Equal("role_3_outerGlow", Get<UISprite>("UI Root/player/outerGlow").spriteName);
        Assert.NotEmpty(Bot(4).nameLabel.text);
        Assert.True(Get<AudioSource>("UI Root/Camera").enabled);
        // After a second the camera has followed the player to within one unit.
        Player.Wait(1);
        Assert.InRange(Vector2.Distance(Find("UI Root/Camera").transform.localPosition, Me.transform.localPosition), 0, 1);

        // With no role chosen, the player's role depends on the seed. Seeds 1 to 4 are played, and
        // whenever the background is mirrored on x the player is role_1, otherwise role_0.
        for (int seed = 1; seed <= 4; seed++)
        {
            ToGame(seed);
            Assert.Equal(Find("UI Root/bg").transform.localScale.x == -1 ? "role_1" : "role_0", Me.codeName);
        }
    }

    [Fact]
    public void JoystickAndButtonsMoveLickAndSwingUnlessRefused()
    {
        ToGame();
        // About half a second of full stick upward moves the player 100 to 130 units and turns it
        // to face straight up.
        Player.Stick(0, 100);
        Player.Wait(0.48f);
        Player.Stick(0, 0);
        Assert.InRange(Me.transform.localPosition.y, 100, 130);
        Assert.Equal(new Vector3(0, 1, 0), Me.transform.up);
        // The tongue shows on a tap and is gone 0.5 seconds later, and a tap right after it ends
        // is refused. The paw swing follows the same pattern with 0.3 seconds.
        Player.Tap(Camera + "tongueBtn");
        Assert.True(Active("UI Root/player/tongueParent"));
        Player.Wait(0.5f);
        Assert.False(Active("UI Root/player/tongueParent"));
        Player.Tap(Camera + "tongueBtn");
        Assert.False(Active("UI Root/player/tongueParent"));
        Player.Tap(Camera + "pawBtn");
        Assert.True(Me.attack.activeSelf);
        Player.Wait(0.3f);
        Assert.False(Me.attack.activeSelf);
        Player.Tap(Camera + "pawBtn");
        Assert.False(Me.attack.activeSelf);
        Player.Wait(0.3f);

        // A caught role may neither lick nor swing.
        Me.isCaught = true;
        Player.Tap(Camera + "tongueBtn");
        Player.Tap(Camera + "pawBtn");
        Assert.False(Active("UI Root/player/tongueParent"));
        Assert.False(Me.attack.activeSelf);
    }

    [Fact]
    public void TongueSeizesAnOpponentAcrossTheRiverAndPullsTheLickerToAnObstacle()
    {
        ToGame();
        RoleFunction bot = Bot(2);
        // The player, a teammate further right and the opponent stand on one line facing right, so
        // the tongue must reach past the teammate to the opponent at x = 150.
        Place(Me, -230, 0, Vector2.right);
        Place(Manager.teamA[1].GetComponent<RoleFunction>(), -100, 0, Vector2.right);
        Place(bot, 150, 0, Vector2.right);
        Player.Tap(Camera + "tongueBtn");
        // The closest distance over 20 steps of 0.02 seconds shows the opponent was pulled to
        // within 60 to 100 units of the player. Afterwards it is free again and stands on the
        // player's side. It counts as out of its area and its AI heads home, so a paw swing then
        // kills it.
        float closest = float.MaxValue;
        for (int i = 0; i < 20; i++)
        {
            Player.Wait(0.02f);
            closest = Math.Min(closest, Vector2.Distance(bot.transform.localPosition, Me.transform.localPosition));
        }
        Assert.InRange(closest, 60, 100);
        Assert.False(bot.isCaught);
        Assert.InRange(bot.transform.localPosition.x, -300, -82);
        Assert.True(bot.anotherArea);
        Assert.Equal(AI.State.GoHome, bot.GetComponent<AI>().state);
        Player.Tap(Camera + "pawBtn");
        Player.Wait(0.3f);
        Assert.True(bot.isDeath);

        RoleFunction dragged = Bot(1);
        // Here the player moves right while licking, and the seized opponent still ends up dragged
        // from x = 90 to between -300 and -50.
        Place(Me, -120, -450, Vector2.right);
        Place(dragged, 90, -450, Vector2.right);
        Player.Stick(100, 0);
        Player.Tap(Camera + "tongueBtn");
        Player.Wait(0.4f);
        Player.Stick(0, 0);
        Assert.InRange(dragged.transform.localPosition.x, -300, -50);

        Player.Wait(0.5f);
        // The player is placed on the other side facing left, and once it is marked out of its
        // area the paw button hides. Licking while steering down pulls the player back to x
        // between -250 and -100. There it is home again, the paw button shows, its collider is on
        // and the tongue is put away.
        Place(Me, 100, 150, Vector2.left);
        Me.DetectionArea();
        Assert.False(Active(Camera + "pawBtn"));
        Player.Tap(Camera + "tongueBtn");
        Player.Stick(0, -100);
        Player.Wait(0.5f);
        Player.Stick(0, 0);
        Assert.InRange(Me.transform.localPosition.x, -250, -100);
        Assert.False(Me.anotherArea);
        Assert.True(Active(Camera + "pawBtn"));
        Assert.True(Me.col.enabled);
        Assert.False(Active("UI Root/player/tongueParent"));
    }

    [Fact]
    public void PawHitTakesWeightAsGemsAndAKillBelowTen()
    {
        ToGame();
        RoleFunction bot = Bot(0);
        // A hit halves the opponent's weight from 50 to 25 and leaves seven gems. Seven matches 25
        // split as two 10s and five 1s, the denominations the gem test checks. The team B label
        // shows the new sum, and the hit knocks the opponent 80 to 110 units toward +x.
        bot.curWeight = 50;
        Me.curWeight = 100;
        Place(bot, -300, 0, Vector2.left);
        bot.DetectionArea();
        Place(Me, -420, 0, Vector2.right);
        Player.Tap(Camera + "pawBtn");
        Assert.Equal(25, bot.curWeight);
        Assert.Equal(7, Find("UI Root/DiamondManager").transform.childCount);
        Assert.Equal(Manager.teamB.Sum(t => t.GetComponent<RoleFunction>().curWeight).ToString(), Text(ScoreFace + "teamBWeightSprite/teamBLabel"));
        Player.Wait(0.3f);
        Assert.InRange(bot.transform.localPosition.x, -220, -190);

        Player.Wait(0.3f);
        Place(bot, -300, 0, Vector2.left);
        Place(Me, -420, 0, Vector2.right);
        // At weight 10 a hit takes the opponent below ten and counts as a kill. The player gets
        // one kill on its label and 50 weight, team A's label shows the new sum, and the opponent
        // dies within 0.2 seconds.
        bot.curWeight = 10;
        int weight = Me.curWeight + 50;
        Player.Tap(Camera + "pawBtn");
        Assert.True(bot.curWeight < 10);
        Assert.Equal(1, Me.kills);
        Assert.Equal("1", Text(ScoreFace + "playerInfo/killLabel"));
        Assert.Equal(weight, Me.curWeight);
        Assert.Equal(Manager.teamA.Sum(t => t.GetComponent<RoleFunction>().curWeight).ToString(), Text(ScoreFace + "teamAWeightSprite/teamALabel"));
        Player.Wait(0.2f);
        Assert.True(bot.isDeath);
    }

    [Fact]
    public void KnockBackStopsShortOfTheRiver()
    {
        ToGame();
        RoleFunction bot = Bot(0);
        Place(bot, -150, -450, Vector2.left);
        // The stop point is x = -40 minus 200 times bodyScale, for example -140 at a bodyScale of
        // 0.5. The assertion checks it to one decimal place after 0.3 seconds.
        float edge = -40 - 200 * bot.bodyScale;
        bot.BeatBack(Me.transform, Vector2.right);
        Player.Wait(0.3f);
        Assert.Equal(edge, bot.transform.localPosition.x, 1);
    }

    [Fact]
    public void EatingFoodAndGemsAddsWeightAndUpdatesTheScores()
    {
        ToGame();
        // Food from the Left container moved onto the player is eaten within 0.1 seconds and adds
        // 5 weight. The player's weight label, team A's sum and the top rank row all update, and
        // that row's killsLabel shows the weight. The leader's name label gets a crown. After 0.6
        // seconds the food has moved away from the player, and the player has grown past scale
        // 0.425.
        Transform food = Find("UI Root/Left").transform.GetChild(0);
        food.localPosition = Me.transform.localPosition;
        int weight = Me.curWeight + 5;
        Player.Wait(0.1f);
        Assert.Equal(weight, Me.curWeight);
        Assert.Equal(weight.ToString(), Text(ScoreFace + "playerInfo/weightLabel"));
        Assert.Equal(Manager.teamA.Sum(t => t.GetComponent<RoleFunction>().curWeight).ToString(), Text(ScoreFace + "teamAWeightSprite/teamALabel"));
        Assert.Equal(Me.nameLabel.text, Text(ScoreFace + "realRankContainer/rank_0/nameLabel"));
        Assert.Equal(weight.ToString(), Text(ScoreFace + "realRankContainer/rank_0/killsLabel"));
        Assert.NotNull(Me.nameLabel.transform.Find("crown"));
        Player.Wait(0.6f);
        Assert.True(Vector2.Distance(food.localPosition, Me.transform.localPosition) > 1);
        Assert.True(Me.transform.localScale.x > 0.425f);

        DiamondManager gems = Get<DiamondManager>("UI Root/DiamondManager");
        // A drop of 1234 weight becomes ten gems: one 1000, two 100s, three 10s and four 1s, that
        // is 1000 + 200 + 30 + 4. After a second they are moved onto the player and all ten are
        // eaten, giving the full 1234. All ten then sit in diamondPool.
        gems.InsDiamond(1234, new Vector2(-400, 400), 0, Me.transform, Me.transform);
        Diamond[] dropped = Enumerable.Range(0, gems.transform.childCount).Select(i => gems.transform.GetChild(i).GetComponent<Diamond>()).ToArray();
        Assert.Equal(new[] { 1, 1, 1, 1, 10, 10, 10, 100, 100, 1000 }, dropped.Select(d => d.score).OrderBy(s => s));
        Player.Wait(1);
        foreach (Diamond d in dropped) { d.transform.localPosition = Me.transform.localPosition; }
        Player.Wait(0.4f);
        Assert.Equal(weight + 1234, Me.curWeight);
        Assert.Equal(10, gems.diamondPool.Count);
    }

    [Fact]
    public void DeathShowsTheRebirthTipAndTheRoleComesBackAtItsEdge()
    {
        ToGame();
        RoleFunction killer = Bot(0), held = Bot(1);
        int weight = killer.curWeight + 50;
        // Two hits from the same bot leave the player at weight 6, and the killer gains 50 weight
        // and one kill.
        Me.Damage(killer);
        Me.Damage(killer);
        Assert.Equal(6, Me.curWeight);
        Assert.Equal(weight, killer.curWeight);
        Assert.Equal(1, killer.kills);
        Place(Me, -120, -450, Vector2.right);
        Place(held, 200, -450, Vector2.right);
        // The player dies about 0.3 seconds after the fatal hit, so a lick started in between
        // still seizes the other bot at 0.16 seconds. When the player dies the hold is released
        // and the bot's trigger view is hidden. The boom effect and the rebirth countdown with a
        // tip then appear.
        Player.Tap(Camera + "tongueBtn");
        Player.Wait(0.16f);
        Assert.True(held.isCaught);
        Player.Wait(0.14f);
        Assert.False(Me.gameObject.activeSelf);
        Assert.True(Me.isDeath);
        Assert.False(held.isCaught);
        Assert.False(held.triggerView.gameObject.activeSelf);
        Assert.True(Active("UI Root/boomEffect"));
        Assert.True(Active(Camera + "rebirthTime"));
        Assert.Equal("吐舌头的时候可以移动", Text(Camera + "rebirthTime/describe/describeLabel"));
        // After 2.92 more seconds, about 3.2 seconds from the hit, the player is back at x = -450
        // (checked to one decimal place) with weight 10. A second death shows a different tip.
        Player.Wait(2.92f);
        Assert.True(Me.gameObject.activeSelf);
        Assert.False(Active(Camera + "rebirthTime"));
        Assert.Equal(-450, Me.transform.localPosition.x, 1);
        Assert.Equal(10, Me.curWeight);
        Me.Damage(killer);
        Player.Wait(0.3f);
        Assert.Equal("舔障碍物可以把自己拉过去", Text(Camera + "rebirthTime/describe/describeLabel"));
    }

    [Fact]
    public void BotsGoHomeByLickingTheirObstacles()
    {
        ToGame();
        RoleFunction bot = Bot(0);
        // An opponent placed on team A's side, facing left, switches to GoHome. Within five
        // seconds it licks its way back to x > 0, is no longer out of its area and leaves GoHome.
        Place(bot, -150, -450, Vector2.left);
        bot.DetectionArea();
        Assert.Equal(AI.State.GoHome, bot.GetComponent<AI>().state);
        Player.Wait(5);
        Assert.True(bot.transform.localPosition.x > 0);
        Assert.False(bot.anotherArea);
        Assert.NotEqual(AI.State.GoHome, bot.GetComponent<AI>().state);
    }

    [Fact]
    public void BotsLickTheirOpponentsAndAttackAnIntruder()
    {
        ToGame();
        // The player stands on team B's side as an intruder. Over 400 steps of 0.02 seconds, a
        // team A bot other than the player must lick at least once and a team B AI must enter
        // Attack. The player must also die at least once.
        Place(Me, 200, 0, Vector2.right);
        Me.DetectionArea();
        bool licked = false, attacked = false;
        for (int i = 0; i < 400; i++)
        {
            Player.Wait(0.02f);
            licked |= Manager.teamA.Any(t => t.name != "player" && t.GetComponent<RoleFunction>()._tongueParent.gameObject.activeSelf);
            attacked |= Manager.teamB.Any(t => t.GetComponent<AI>().state == AI.State.Attack);
        }
        Assert.True(licked);
        Assert.True(attacked);
        Assert.True(Me.deathCount > 0);

        // Every team B role is damaged until it is under weight 10, so all are killed. 2.9 seconds
        // later, no team A AI may be stuck in Lick with no target.
        foreach (RoleFunction rf in Manager.teamB.Select(t => t.GetComponent<RoleFunction>())) { while (rf.curWeight >= 10) { rf.Damage(Me); } }
        Player.Wait(2.9f);
        Assert.DoesNotContain(Manager.teamA.Select(t => t.GetComponent<AI>()), ai => ai != null && ai.state == AI.State.Lick && ai.target == null);
    }

    [Fact]
    public void ClockCountsDownAndTurnsRedInTheLastFifteenSeconds()
    {
        ToGame();
        // The clock reads 03 : 29 after the first frame, and 193 seconds later it shows 16
        // seconds, still in white. At 15 seconds it turns red and the timer sprite's TweenAlpha is
        // enabled.
        Assert.Equal("03 : 29", Text(ScoreFace + "timerLabel"));
        Player.Wait(193);
        Assert.Equal("00 : 16", Text(ScoreFace + "timerLabel"));
        Assert.Equal(Color.white, Get<UILabel>(ScoreFace + "timerLabel").color);
        Player.Wait(1);
        Assert.Equal("00 : 15", Text(ScoreFace + "timerLabel"));
        Assert.Equal(Color.red, Get<UILabel>(ScoreFace + "timerLabel").color);
        Assert.True(Get<TweenAlpha>(ScoreFace + "timerSprite").enabled);
        Player.Wait(6);
        Assert.Equal("00 : 09", Text(ScoreFace + "timerLabel"));
    }

    [Fact]
    public void MatchEndGivesTheRewardAndTheResults()
    {
        ToGame();
        // The test waits in 0.02-second steps until the clock reads 00 : 00. By then every role is
        // disabled and the reward face is open.
        while (Text(ScoreFace + "timerLabel") != "00 : 00") { Player.Wait(0.02f); }
        Assert.All(All, rf => Assert.False(rf.enabled));
        Assert.True(Active(Camera + "rewardFace"));
        // A win means team A's result weight is greater than team B's, so a tie counts as a loss
        // here. The crown sits on a role of top weight, and the player is MVP when it wears the
        // crown at All index 2. Gold is 100 for a winning MVP, 80 for any other win, 50 for a
        // losing MVP and 30 otherwise. The first match takes a fresh profile to Lv 2 with 0 of 40
        // exp.
        bool win = int.Parse(Text(Camera + "resultFace/teamAWeightLabel")) > int.Parse(Text(Camera + "resultFace/teamBWeightLabel"));
        int crowned = Array.FindIndex(All, rf => rf.nameLabel.transform.Find("crown") != null);
        Assert.Equal(All.Max(rf => rf.curWeight), All[crowned].curWeight);
        bool mvp = crowned == 2;
        int gold = win ? (mvp ? 100 : 80) : (mvp ? 50 : 30);
        Assert.Equal("x" + gold, Text(Camera + "rewardFace/goldLabel"));
        Assert.Equal(new[] { gold, 2, 0, 40 }, new[] { "gold", "Lv", "exp", "upLvNeedExp" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("Lv.2", Text(Camera + "rewardFace/lvLabel"));
        Assert.Equal("0/40", Text(Camera + "rewardFace/exp/expLabel"));

        // Result rows follow the All order, so row i shows role i's name, weight, kills and head.
        // Only row 2, the player, has the red frame, and only the crowned role's row shows the MVP
        // mark.
        for (int i = 0; i < 10; i++)
        {
            RoleFunction rf = All[i];
            string row = Camera + "resultFace/row_" + i + "/";
            Assert.Equal(rf.nameLabel.text, Text(row + "nameLabel"));
            Assert.Equal(rf.curWeight.ToString(), Text(row + "weightLabel"));
            Assert.Equal(rf.kills.ToString(), Text(row + "killsLabel"));
            Assert.NotNull(Find(row + "headFrame/" + rf.codeName));
            Assert.Equal(i == 2, Find(row + "resultFaceRedFrame") != null);
        }
        Assert.Equal(new[] { crowned }, Enumerable.Range(0, 10).Where(i => Find(Camera + "resultFace/row_" + i + "/mvp").activeSelf));

        // Confirm shows the result face with the win or loss sprite. Restart plays another match,
        // which ends within 210.1 seconds, and going back to the menu then shows Lv 2 with 20 of
        // 40 exp.
        Player.Tap(Camera + "rewardFace/confirmBtn");
        Assert.True(Active(Camera + "resultFace"));
        Assert.Equal(win ? "结算界面_胜利" : "结算界面_失败", Get<UISprite>(Camera + "resultFace/resultSprite").spriteName);
        Player.Tap(Camera + "resultFace/restartBtn");
        Assert.Equal("Game", Scene);
        Player.Wait(210.1f);
        Player.Tap(Camera + "rewardFace/confirmBtn");
        Player.Tap(Camera + "resultFace/backBtn");
        Assert.Equal("Menu", Scene);
        Assert.Equal("Lv.2", Text(MenuFace + "playerInfo/lvLabel"));
        Assert.Equal("20/40", Text(MenuFace + "playerInfo/expLabel"));
    }

    [Fact]
    public void RewardLevelsUpOnceAndStopsAtTheTopLevel()
    {
        // From Lv 9 with 170 exp, one reward lands on Lv 10 with exp at 0 and 200 needed. At Lv 10
        // a further reward leaves the label at Lv.10 and shows 0/0.
        ToGame();
        PlayerPrefs.SetInt("Lv", 9);
        PlayerPrefs.SetInt("exp", 170);
        Get<RewardFace>(Camera + "rewardFace").ShowRewardResult("role_0", 100, 50, Me);
        Assert.Equal(new[] { 10, 0, 200 }, new[] { "Lv", "exp", "upLvNeedExp" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("0/200", Text(Camera + "rewardFace/exp/expLabel"));
        ToGame();
        PlayerPrefs.SetInt("Lv", 10);
        Get<RewardFace>(Camera + "rewardFace").ShowRewardResult("role_0", 50, 50, Bot(0));
        Assert.Equal("0/0", Text(Camera + "rewardFace/exp/expLabel"));
        Assert.Equal("Lv.10", Text(Camera + "rewardFace/lvLabel"));
        Assert.Equal(80, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void Role4WagsItsTailAndStepsWhileWalkingOrAsAPortrait()
    {
        // steps watches a role for one second in 0.02-second steps. It returns true only when the
        // forwardFoot child has moved, the trail child has turned, and the foot sprite is shown.
        Func<Transform, bool> steps = role =>
        {
            float x = role.Find("forwardFoot").localPosition.x, tail = role.Find("trail").localEulerAngles.y;
            bool moved = false, wagged = false;
            for (int i = 0; i < 50; i++)
            {
                Player.Wait(0.02f);
                moved |= role.Find("forwardFoot").localPosition.x != x;
                wagged |= role.Find("trail").localEulerAngles.y != tail;
            }
            return moved && wagged && role.Find("forwardFoot").GetComponent<UISprite>().enabled;
        };
        // This must hold for the shop portrait, for the player while moving, and for the reward
        // face head. When the player stands still, its foot sprite is hidden.
        ToMenu();
        Player.Tap(MenuFace + "shopBtn");
        Assert.True(steps(Find(ShopFace + "Scroll View/roles/item_4/starSprite/role_4").transform));

        ToGame(1, () => { PlayerPrefs.SetInt("role_4", 1); PlayerPrefs.SetString("useRole", "role_4"); });
        Player.Wait(0.1f);
        Assert.False(Get<UISprite>("UI Root/player/forwardFoot").enabled);
        Player.Stick(0, 100);
        Assert.True(steps(Me.transform));
        Player.Stick(0, 0);

        Get<RewardFace>(Camera + "rewardFace").ShowRewardResult("role_4", 100, 50, Me);
        Assert.True(steps(Find(Camera + "rewardFace/headFrame/role_4").transform));
    }
}
