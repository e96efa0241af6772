// Stands in for the phone's player: loads scene 0, runs frames and takes typed commands in place of the touch screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Player
{
    const string prefsFile = "PlayerPrefs.txt";

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Console.InputEncoding = Encoding.UTF8;
        PlayerPrefs.Load(prefsFile);
        Boot();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) { Command(line); }
        if (!Engine.quit) { Engine.Quit(); }
        PlayerPrefs.Save(prefsFile);
    }

    /// <summary>Starts the game afresh: scene 0 is built and woken.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.LoadScene(Scenes.buildOrder[0]);
    }

    public static void Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap": Tap(rest); break;
            case "type":
                int equals = rest.IndexOf(" = ");
                if (equals < 0) { Type(rest.TrimEnd('=', ' '), ""); } else { Type(rest.Substring(0, equals), rest.Substring(equals + 3)); }
                break;
            case "stick":
                string[] xy = rest.Split(' ');
                Stick(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                break;
            case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "key": if (rest == "escape") { Key(); } break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "show": Console.Write(Show(rest)); break;
            case "quit": Engine.Quit(); break;
            case "": break;
            default: Console.Error.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>The object at a path from its scene root, or null.</summary>
    public static GameObject Find(string path)
    {
        foreach (GameObject root in Engine.roots)
        {
            if (path == root.name) { return root; }
            if (path.StartsWith(root.name + "/"))
            {
                Transform t = root.transform.Find(path.Substring(root.name.Length + 1));
                if (t != null) { return t.gameObject; }
            }
        }
        return null;
    }

    static GameObject FindActive(string path)
    {
        GameObject go = Find(path);
        if (go == null || !go.activeInHierarchy)
        {
            Console.Error.WriteLine("no active object at " + path);
            return null;
        }
        return go;
    }

    /// <summary>
    /// Press, release and click all reach the object before one frame runs, so no script sees a
    /// press held across frames as a real touch would give.
    /// </summary>
    public static void Tap(string path)
    {
        GameObject go = FindActive(path);
        if (go == null) { return; }
        try
        {
            UIEventListener listener = go.GetComponent<UIEventListener>();
            if (listener != null && listener.onPress != null)
            {
                listener.onPress(go, true);
                listener.onPress(go, false);
            }
            if (listener != null && listener.onClick != null) { listener.onClick(go); }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && button.enabled)
        {
            foreach (EventDelegate d in button.onClick.ToArray()) { d.Execute(); }
        }
        UIPlaySound sound = go.GetComponent<UIPlaySound>();
        if (sound != null) { sound.Play(); }
        Input.mouseUp = true;
        Engine.Frame();
    }

    public static void Type(string path, string text)
    {
        GameObject go = FindActive(path);
        if (go != null) { go.GetComponent<UILabel>().text = text; }
    }

    /// <summary>
    /// The thumb is placed straight at the offset with no drag in between; an offset of 0 0 counts
    /// as letting go, and any other as a held touch.
    /// </summary>
    public static void Stick(float x, float y)
    {
        GameObject thumb = FindActive("UI Root/Camera/Joystick/thumb");
        if (thumb == null) { return; }
        thumb.transform.localPosition = new Vector3(x, y, 0);
        Input.mouseUp = x == 0 && y == 0;
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Engine.quit; i--) { Engine.Frame(); }
    }

    public static void Key()
    {
        Input.escape = true;
        Engine.Frame();
    }

    /// <summary>One line per active UILabel, UISprite or UISlider under the path: its path, its position in scene units and what it shows.</summary>
    public static string Show(string path)
    {
        StringBuilder text = new StringBuilder();
        List<GameObject> from = path == "" ? Engine.roots : new List<GameObject> { FindActive(path) };
        foreach (GameObject go in from)
        {
            if (go != null) { Show(go, path == "" ? go.name : path, text); }
        }
        return text.ToString();
    }

    static void Show(GameObject go, string path, StringBuilder text)
    {
        if (!go.activeInHierarchy) { return; }
        Transform root = go.transform;
        while (root.parent != null) { root = root.parent; }
        Vector3 p = (go.transform.position - root.position) / root.localScale.x;
        string where = path + " (" + Math.Round(p.x) + ", " + Math.Round(p.y) + ") ";
        UILabel label = go.GetComponent<UILabel>();
        UISprite sprite = go.GetComponent<UISprite>();
        UISlider slider = go.GetComponent<UISlider>();
        if (label != null && label.enabled) { text.AppendLine(where + label.text + (label.color == Color.white ? "" : " " + Hex(label.color))); }
        if (sprite != null && sprite.enabled) { text.AppendLine(where + sprite.spriteName); }
        if (slider != null && slider.enabled) { text.AppendLine(where + slider.value.ToString("0.##", CultureInfo.InvariantCulture)); }
        foreach (Transform child in go.transform.children) { Show(child.gameObject, path + "/" + child.name, text); }
    }

    static string Hex(Color c)
    {
        return "#" + ((int)Math.Round(c.r * 255)).ToString("X2") + ((int)Math.Round(c.g * 255)).ToString("X2") + ((int)Math.Round(c.b * 255)).ToString("X2");
    }
}
