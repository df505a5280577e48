// The engine's part at run time: runs frames and turns a user's taps, drags and keys into the
// input and messages that the engine would give the scripts.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Driver
{
    public const float FRAME = 1f / 60f;
    public static Camera camera;
    // Called after each frame; the program sets it to keep real time.
    public static Action pace;
    static HashSet<SceneEngine> s_engines = new HashSet<SceneEngine>();
    static bool s_sceneChanged;

    public static void start()
    {
        s_engines.Clear();
        s_sceneChanged = false;
        Scenes.register();
        Engine.loadScene(0);
    }

    // One frame; the screen is printed on the frame after a scene came or went, once the new
    // scene has started.
    public static void frame()
    {
        Engine.step(FRAME);
        if (s_sceneChanged) screen();
        HashSet<SceneEngine> engines = new HashSet<SceneEngine>();
        foreach (Component c in Engine.liveComponents())
        {
            if (c is SceneEngine && !(c is SceneEngine_Entry)) engines.Add((SceneEngine)c);
        }
        s_sceneChanged = !s_engines.IsSupersetOf(engines);
        s_engines = engines;
        if (pace != null) pace();
    }

    public static void wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FRAME); i > 0 && !Engine.quitRequested; i--) frame();
    }

    // The active object of that name, or null.
    public static GameObject find(string name)
    {
        foreach (Component c in Engine.liveComponents())
        {
            if (c is Transform && c.name == name) return c.gameObject;
        }
        return null;
    }

    static GameObject press(string name)
    {
        GameObject go = find(name);
        if (go == null)
        {
            Engine.print("nothing named " + name + " on the screen");
            return null;
        }
        Input.mousePosition = camera.WorldToScreenPoint(go.transform.position);
        Engine.mouseDown = true;
        frame();
        return go;
    }

    public static void click(string name)
    {
        Dictionary<UILabel, string> before = labels();
        GameObject go = press(name);
        if (go == null) return;
        UICamera.lastHit = new RaycastHit { collider = go.GetComponent<Collider>(), point = go.transform.position };
        Engine.mouseUp = true;
        go.SendMessage("OnClick");
        frame();
        shows(before);
    }

    // Moves the scroll view that holds the object by dy over a few frames.
    public static void drag(string name, float dy)
    {
        GameObject go = press(name);
        if (go == null) return;
        Transform t = go.transform;
        while (t.GetComponent<UIScrollView>() == null) t = t.parent;
        for (int i = 0; i < 5; i++)
        {
            t.GetComponent<UIScrollView>().MoveRelative(new Vector3(0, dy / 5, 0));
            frame();
        }
        Engine.mouseUp = true;
        frame();
    }

    public static void key(KeyCode key)
    {
        Dictionary<UILabel, string> before = labels();
        Engine.keysDown.Add(key);
        frame();
        Engine.keysUp.Add(key);
        frame();
        shows(before);
    }

    // The active labels with their text.
    static Dictionary<UILabel, string> labels()
    {
        Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();
        foreach (Component c in Engine.liveComponents())
        {
            if (c is UILabel && ((UILabel)c).text != "") shown[(UILabel)c] = ((UILabel)c).text;
        }
        return shown;
    }

    // Prints the labels that a tap or key brought up or changed (a notice, a prompt, a menu), unless
    // a scene came or went and the whole screen is printed.
    static void shows(Dictionary<UILabel, string> before)
    {
        if (s_sceneChanged) return;
        foreach (KeyValuePair<UILabel, string> l in labels())
        {
            string text;
            if (!before.TryGetValue(l.Key, out text) || text != l.Value) Engine.print("shows " + l.Key.name + ": " + l.Value.Replace("\n", " / "));
        }
    }

    public static void select(string name, string value)
    {
        GameObject go = find(name);
        UIPopupList list = go == null ? null : go.GetComponent<UIPopupList>();
        if (list == null || !list.items.Contains(value))
        {
            Engine.print("no popup list " + name + " with " + value);
            return;
        }
        list.value = value;
        frame();
    }

    // What the screen shows: each active label's text and each active texture's name.
    public static void screen()
    {
        Engine.print("screen:");
        foreach (Component c in Engine.liveComponents())
        {
            UILabel l = c as UILabel;
            UITexture t = c as UITexture;
            if (l != null && l.text != "") Engine.print("  " + l.name + ": " + l.text.Replace("\n", " / "));
            if (t != null && t.mainTexture) Engine.print("  " + t.name + ": [" + t.mainTexture.name + "]");
        }
    }
}
