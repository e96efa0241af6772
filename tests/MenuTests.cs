/*
 * Checks the start and menu scenes through the Play helpers. It covers the splash timing and
 * analytics lines captured from console output, the default profile written on first launch and
 * read back later, and the guide pages. It also covers the music switch, name checks before a
 * match, the shop and its buy dialog, app lifecycle reports, and one rank row built by hand. Each
 * test starts from a cleared profile. Several change PlayerPrefs and then reboot or reopen a face
 * to see the saved values shown.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void SplashFitsTheScreenStartsAnalyticsAndOpensTheMenu()
    {
        // The splash stretches its background to 1280 wide and prints the analytics start line in
        // its first frame. The scene is still Start at 1.42 seconds and Menu by 1.52.
        string printed = Printed(() => { Fresh(); Player.Wait(0.02f); });
        Assert.Equal(1280, Get<UIWidget>("UI Root/bg").width);
        Assert.Contains("analytics: start YOUR_UMENG_APP_KEY GooglePlay", printed);
        Player.Wait(1.4f);
        Assert.Equal("Start", Scene);
        Player.Wait(0.1f);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void FirstLaunchWritesTheDefaultProfileAndOpensTheGuide()
    {
        ToMenu();
        string name = PlayerPrefs.GetString("name");
        // A first launch names the player with a fixed prefix and six digits from 0 to 8, shown in
        // both name labels. It also makes role_0 owned and in use, sets Lv 1 with 0 of 20 exp,
        // turns music on, sets the once and guide flags to 1, and opens the guide.
        Assert.Matches("^游客[0-8]{6}$", name);
        Assert.Equal(name, Text(MenuFace + "playerInfo/nameLabel"));
        Assert.Equal(name, Text(MenuFace + "nameSprite/nameLabel"));
        Assert.True(Active("UI Root/guideFace"));
        Assert.NotNull(Find(MenuFace + "playerInfo/headFrame/role_0"));
        Assert.Equal("role_0", PlayerPrefs.GetString("useRole"));
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 0, 20 }, new[] { "once", "music", "guide", "role_0", "Lv", "exp", "upLvNeedExp" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void LaterLaunchShowsTheSavedProfile()
    {
        ToMenu();
        // Values saved before a reboot are read back: 15 of 60 exp puts the slider at 0.25, and
        // the guide does not open on this later launch.
        PlayerPrefs.SetInt("Lv", 3);
        PlayerPrefs.SetInt("exp", 15);
        PlayerPrefs.SetInt("upLvNeedExp", 60);
        PlayerPrefs.SetInt("gold", 250);
        string name = PlayerPrefs.GetString("name");
        Player.Boot();
        Player.Wait(1.6f);
        Assert.Equal(name, Text(MenuFace + "playerInfo/nameLabel"));
        Assert.Equal("Lv.3", Text(MenuFace + "playerInfo/lvLabel"));
        Assert.Equal("15/60", Text(MenuFace + "playerInfo/expLabel"));
        Assert.Equal(0.25f, Get<UISlider>(MenuFace + "playerInfo/expSlider").value);
        Assert.Equal("250", Text(MenuFace + "playerInfo/goldLabel"));
        Assert.False(Active("UI Root/guideFace"));
    }

    [Fact]
    public void GuideTurnsToItsSecondPageThenCloses()
    {
        ToMenu();
        // Next swaps in the finish button and the guide_1 image. After finish the face stays up
        // briefly and is gone within 0.4 seconds.
        Player.Tap("UI Root/guideFace/nextBtn");
        Assert.False(Active("UI Root/guideFace/nextBtn"));
        Assert.True(Active("UI Root/guideFace/finishBtn"));
        Assert.Equal("guide_1", Get<UI2DSprite>("UI Root/guideFace").sprite2D.name);
        Player.Tap("UI Root/guideFace/finishBtn");
        Assert.True(Active("UI Root/guideFace"));
        Player.Wait(0.4f);
        Assert.False(Active("UI Root/guideFace"));
    }

    [Fact]
    public void MusicSwitchTurnsMusicAndSoundEffectsOffTogether()
    {
        ToMenu();
        // Turning music off saves 0 and disables the menu's audio source, and in the match the
        // camera's source too, so a lick plays no sound effect. After a reboot the switch still
        // reads off, and turning it back on lets a lick play exactly one sound.
        Player.Tap(MenuFace + "musicBtn");
        Assert.Equal("music_off", Get<UISprite>(MenuFace + "musicBtn").spriteName);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.False(Get<AudioSource>("UI Root").enabled);
        Player.Tap(MenuFace + "startBtn");
        Player.Wait(0.02f);
        Assert.False(Get<AudioSource>("UI Root/Camera").enabled);
        Player.Tap(Camera + "tongueBtn");
        Assert.True(Active("UI Root/player/tongueParent"));
        Assert.Empty(Me._audio.played);

        Player.Boot();
        Player.Wait(1.6f);
        Assert.Equal("music_off", Get<UISprite>(MenuFace + "musicBtn").spriteName);
        Player.Tap(MenuFace + "musicBtn");
        Assert.Equal("music_on", Get<UISprite>(MenuFace + "musicBtn").spriteName);
        Assert.True(Get<AudioSource>("UI Root").enabled);
        Player.Tap(MenuFace + "startBtn");
        Player.Wait(0.02f);
        Player.Tap(Camera + "tongueBtn");
        Assert.Single(Me._audio.played);
    }

    [Fact]
    public void StartRefusesABadNameAndSavesAGoodOne()
    {
        ToMenu();
        // Empty, spaced and 11-character names are replaced with an error text and keep the menu
        // open. A 10-character name starts the match and is saved.
        foreach (string bad in new[] { "", "a b", "abcdefghijk" })
        {
            Player.Type(MenuFace + "nameSprite/nameLabel", bad);
            Player.Tap(MenuFace + "startBtn");
            Assert.Equal("Enter the correct name", Text(MenuFace + "nameSprite/nameLabel"));
            Assert.Equal("Menu", Scene);
        }
        Player.Type(MenuFace + "nameSprite/nameLabel", "abcdefghij");
        Player.Tap(MenuFace + "startBtn");
        Assert.Equal("Game", Scene);
        Assert.Equal("abcdefghij", PlayerPrefs.GetString("name"));
    }

    [Fact]
    public void ShopListsTheRolesAndBackRefreshesTheMenuGold()
    {
        ToMenu();
        // Opening the shop plays its button sound once, hides the menu and lists the roles with
        // their owned or buy labels, names, prices and portraits, plus the gold from PlayerPrefs.
        // Its slide-in ends at the origin within 0.4 seconds. Back rereads the gold, so a change
        // made while the shop was open shows on the menu.
        PlayerPrefs.SetInt("gold", 120);
        Player.Tap(MenuFace + "shopBtn");
        Assert.Equal(1, Get<UIPlaySound>(MenuFace + "shopBtn").plays);
        Assert.False(Active("UI Root/menuFace"));
        string item = ShopFace + "Scroll View/roles/item_";
        Assert.Equal("已拥有", Text(item + "0/getBtn/Label"));
        Assert.Equal("购买", Text(item + "1/getBtn/Label"));
        Assert.Equal("变色龙", Text(item + "1/nameLabel"));
        Assert.Equal("1000", Text(item + "6/priceLabel"));
        Assert.NotNull(Find(item + "6/starSprite/role_6"));
        Assert.Equal("120", Text(ShopFace + "goldSprite/goldLabel"));
        Player.Wait(0.4f);
        Assert.Equal(Vector3.zero, Find("UI Root/shopFace").transform.localPosition);
        PlayerPrefs.SetInt("gold", 70);
        Player.Tap(ShopFace + "backBtn");
        Assert.True(Active("UI Root/menuFace"));
        Assert.Equal("70", Text(MenuFace + "playerInfo/goldLabel"));
        Player.Wait(0.4f);
        Assert.False(Active("UI Root/shopFace"));
    }

    [Fact]
    public void BuyingARoleTakesItsPriceOnceAndPutsItInUse()
    {
        ToMenu();
        PlayerPrefs.SetInt("gold", 500);
        Player.Tap(MenuFace + "shopBtn");
        string item = ShopFace + "Scroll View/roles/item_";
        // role_1 costs 30, so confirming takes gold from 500 to 470, marks the role owned and in
        // use, and leaves exactly one head in the menu's frame. role_2 then takes 200 more, down
        // to 270, with no not-enough notice. role_3 costs more than 270, so confirming it shows
        // the notice and changes nothing.
        Player.Tap(item + "1/getBtn");
        Assert.Equal("30", Text(Hint + "container/priceLabel"));
        Assert.NotNull(Find(Hint + "container/starSprite/role_1"));
        Player.Tap(Hint + "container/confirmBtn");
        Assert.Equal(470, PlayerPrefs.GetInt("gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("role_1"));
        Assert.Equal("role_1", PlayerPrefs.GetString("useRole"));
        Assert.Equal("已拥有", Text(item + "1/getBtn/Label"));
        Assert.Equal("470", Text(ShopFace + "goldSprite/goldLabel"));
        Assert.Equal("role_1", Find(MenuFace + "playerInfo/headFrame").transform.GetChild(0).name);
        Assert.Equal(1, Find(MenuFace + "playerInfo/headFrame").transform.childCount);
        Player.Wait(0.3f);
        Assert.False(Active(Hint.TrimEnd('/')));

        // A second opening must not run its handlers twice.
        Player.Tap(item + "2/getBtn");
        Player.Tap(Hint + "container/confirmBtn");
        Assert.Equal(270, PlayerPrefs.GetInt("gold"));
        Assert.Equal(0f, Get<UISprite>(Hint + "goldNotEnough").alpha);
        Player.Wait(0.3f);

        Player.Tap(item + "3/getBtn");
        Player.Tap(Hint + "container/confirmBtn");
        Player.Wait(0.5f);
        Assert.Equal(1f, Get<UISprite>(Hint + "goldNotEnough").alpha);
        Assert.Equal(270, PlayerPrefs.GetInt("gold"));
        Assert.Equal(0, PlayerPrefs.GetInt("role_3"));
        Assert.Equal("购买", Text(item + "3/getBtn/Label"));
        Player.Tap(Hint + "container/closeBtn");
        Player.Wait(0.3f);
        Assert.False(Active(Hint.TrimEnd('/')));
    }

    [Fact]
    public void BackKeyQuitsAndTellsAnalytics()
    {
        ToMenu();
        // The escape key quits and prints the analytics kill line.
        string printed = Printed(() => Player.Command("key escape"));
        Assert.True(Engine.quit);
        Assert.Contains("analytics: kill", printed);
    }

    [Fact]
    public void GoingToTheBackgroundAndBackIsReported()
    {
        ToMenu();
        // Pausing and resuming each print their analytics line, in that order.
        string printed = Printed(() => { Player.Command("pause"); Player.Command("resume"); });
        Assert.Matches(new Regex("analytics: pause\\s+analytics: resume"), printed);
    }

    [Fact]
    public void RankRowShowsNameWeightKillsAndDeaths()
    {
        ToMenu();
        // The rank row is built by hand with the four child labels the assertions read, so
        // UpdateShow can be checked without a match.
        GameObject row = new GameObject("rank");
        foreach (string label in new[] { "nameLabel", "weightLabel", "killCountLabel", "deathCountLabel" })
        {
            new GameObject(label).AddComponent<UILabel>().transform.parent = row.transform;
        }
        Rank rank = row.AddComponent<Rank>();
        rank.UpdateShow("Ann", Color.red, 120, 3, 2);
        Assert.Equal("Ann", rank.transform.Find("nameLabel").GetComponent<UILabel>().text);
        Assert.Equal(Color.red, rank.transform.Find("nameLabel").GetComponent<UILabel>().color);
        Assert.Equal("120", rank.transform.Find("weightLabel").GetComponent<UILabel>().text);
        Assert.Equal("3", rank.transform.Find("killCountLabel").GetComponent<UILabel>().text);
        Assert.Equal("2", rank.transform.Find("deathCountLabel").GetComponent<UILabel>().text);
    }
}
