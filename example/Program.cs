using System;
using UnityEngine;

/// <summary>
/// Builds the level and plays it from commands on standard input, one a line, until the input ends
/// or the level asks for another scene.
/// </summary>
public static class Program
{
    public static void Main()
    {
        LevelBuilder.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Execute(line);
            if (Application.levelRequested != null)
            {
                Console.WriteLine("load scene " + Application.levelRequested + " (MainMenuStartStatus " + SaveGame.MainMenuStartStatus + ")");
                return;
            }
        }
    }
}
