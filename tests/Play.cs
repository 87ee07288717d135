using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time, each on a freshly built level.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's level through typed commands, as a player would.
/// </summary>
static class Play
{
    public static void Start()
    {
        LevelBuilder.Build();
        Commands.Wait(1);
    }

    public static Base Base(string name)
    {
        return GameObject.Find(name).GetComponent<Base>();
    }

    /// <summary>Screen pixels of a level object, or of a GUI object through the GUI camera.</summary>
    public static string At(Component c)
    {
        Camera camera = c.GetComponent<ClickButton>() != null ? GameMenuSystem.singleton.GUICamera : Camera.main;
        Vector3 s = camera.WorldToScreenPoint(c.transform.position);
        return Mathf.RoundToInt(s.x) + " " + Mathf.RoundToInt(s.y);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Execute(line);
    }

    public static void Send(Base from, Base to)
    {
        Do("press " + At(from), "move " + At(to), "release");
    }

    public static ClickButton Button(string name)
    {
        return GameObject.Find(name).GetComponent<ClickButton>();
    }

    public static Unit[] Units(eRace race)
    {
        return Game.singleton.units.Where(u => u._Race == race).ToArray();
    }
}
