using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the player does: a fresh start, taps, typing, the stick and waits.</summary>
public abstract class Play
{
    protected const string MenuFace = "UI Root/menuFace/";
    protected const string ShopFace = "UI Root/shopFace/";
    protected const string Hint = "UI Root/shopFace/GetRoleHintFace/";
    protected const string Camera = "UI Root/Camera/";
    protected const string ScoreFace = "UI Root/Camera/scoreFace/";

    /// <summary>A first launch: no saved profile, a seeded Random, scene 0 loaded.</summary>
    protected static void Fresh(int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(seed);
        Player.Boot();
    }

    protected static void ToMenu(int seed = 1)
    {
        Fresh(seed);
        Player.Wait(1.6f);
        Assert.Equal("Menu", Scene);
    }

    /// <summary>Starts a match from the menu; the first frame has run, so every role has started.</summary>
    protected static void ToGame(int seed = 1, Action beforeStart = null)
    {
        ToMenu(seed);
        if (beforeStart != null) { beforeStart(); }
        Player.Tap(MenuFace + "startBtn");
        Assert.Equal("Game", Scene);
        Player.Wait(0.02f);
    }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
    protected static GameObject Find(string path) { return Player.Find(path); }
    protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
    protected static string Text(string path) { return Get<UILabel>(path).text; }
    protected static bool Active(string path) { return Find(path).activeInHierarchy; }
    protected static GameManager Manager { get { return Get<GameManager>("UI Root"); } }
    protected static RoleFunction Me { get { return Get<RoleFunction>("UI Root/player"); } }
    protected static RoleFunction Bot(int slot) { return Manager.teamB[slot].GetComponent<RoleFunction>(); }

    /// <summary>Puts a role at a place in scene units, facing a way.</summary>
    protected static void Place(RoleFunction rf, float x, float y, Vector2 facing)
    {
        rf.transform.localPosition = new Vector3(x, y, 0);
        rf.transform.up = facing;
    }

    /// <summary>What the game prints while an action runs.</summary>
    protected static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter text = new StringWriter();
        Console.SetOut(text);
        try { action(); }
        finally { Console.SetOut(old); }
        return text.ToString();
    }
}
