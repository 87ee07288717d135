/*
 * Turns each text command into input on the engine host's Input and Application fields, then
 * advances the level by fixed 1/30 s frames through EngineHost.Frame so components see that input.
 * Pointer commands set the position and held state before their frame. Release and click clear the
 * held flag and run one more frame, so the button going up lands on a frame of its own. Show
 * prints the game mode, bases, units, troop totals, camera target, pages, buttons and upgrade
 * price, with positions given in screen pixels.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The typed commands that feed the level as the engine's input would, one frame at 1/30 s each.
/// </summary>
public static class Commands
{
    public const float FrameTime = 1f / 30f;

    public static void Frame()
    {
        EngineHost.Frame(FrameTime);
    }

    /// <summary>Runs seconds of frames, stopping early once a scene load is requested.</summary>
    public static void Wait(float seconds)
    {
        // The frame count is rounded, so wait 0.1 runs 3 frames and wait 1 runs 30. The
        // levelRequested check comes before each frame, so no frame runs once a scene load has
        // been asked for.
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && Application.levelRequested == null; i++)
            Frame();
    }

    public static void Execute(string line)
    {
        // Repeated spaces are dropped, so an empty or all-space line gives no words and is
        // ignored.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        switch (w[0])
        {
            case "wait": Wait(float.Parse(w[1])); break;
            case "press": Pointer(w, true); break;
            // move keeps the current held state: after press it drags, and on its own it only
            // moves the pointer.
            case "move": Pointer(w, Input.mouseHeld); break;
            case "release": Input.mouseHeld = false; Frame(); break;
            // click takes two frames, one held at the point and one released.
            case "click": Pointer(w, true); Input.mouseHeld = false; Frame(); break;
            // The key name must match a KeyCode member exactly, as Enum.Parse throws otherwise.
            case "key": Input.keyPressed = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]); Frame(); break;
            // The object name is one word, and the words after it are joined back with single
            // spaces, so a menu item may contain spaces.
            case "menu": Menu(w[1], string.Join(" ", w.Skip(2))); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    static void Pointer(string[] w, bool held)
    {
        Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
        Input.mouseHeld = held;
        Frame();
    }

    /// <summary>Runs the [ContextMenu(item)] methods of the object's components, as the editor does.</summary>
    public static void Menu(string objectName, string item)
    {
        // Each public or non-public instance method carrying a matching ContextMenu attribute runs
        // on each component, so one item can run several methods.
        GameObject g = GameObject.Find(objectName);
        foreach (Component c in g.GetComponents<Component>())
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item))
                    m.Invoke(c, null);
    }

    static string Screen(Camera camera, Vector3 world)
    {
        // The depth in z is dropped and x and y are rounded to whole pixels, so (400.4, 239.6)
        // prints as (400, 240).
        Vector3 s = camera.WorldToScreenPoint(world);
        return "(" + Mathf.RoundToInt(s.x) + ", " + Mathf.RoundToInt(s.y) + ")";
    }

    static void Show()
    {
        Game game = Game.singleton;
        Console.WriteLine("mode " + game.mode);
        foreach (Base b in game.bases)
            Console.WriteLine("base " + b.name + " " + b._Race + " " + b._Type + " level " + b._Level + " troops " + b._Troops + " at " + Screen(Camera.main, b.transform.position));
        foreach (Unit u in game.units)
            Console.WriteLine("unit " + u._Race + " troops " + u.TroopsNo + " at " + Screen(Camera.main, u.transform.position));
        Console.WriteLine("RaceTroopsNo " + string.Join(" ", game.RaceTroopsNo));
        Console.WriteLine("camera target " + CameraControl.singleton.Target);
        foreach (GUIPage p in UnityEngine.Object.FindObjectsOfType<GUIPage>())
            Console.WriteLine("page " + p.name);
        foreach (ClickButton b in UnityEngine.Object.FindObjectsOfType<ClickButton>())
            Console.WriteLine("button " + b.ButtonID + (b.enabled && b.Body.sprite != b._Disabled ? " on" : " off") + " at " + Screen(GameMenuSystem.singleton.GUICamera, b.transform.position));
        foreach (UpgradeMenu m in UnityEngine.Object.FindObjectsOfType<UpgradeMenu>())
            Console.WriteLine("upgrade price " + m._PriceText.text);
    }
}
