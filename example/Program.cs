using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as a phone would and plays it from typed commands until "quit" or the end of
/// the input. The prefs are kept in the file PLAYERPREFS_FILE names, or playerprefs.prefs here.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.Echo = true;
        Host.Start(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.GetFullPath("playerprefs.prefs"));
        Engine.Wait(0.1f);
        Console.WriteLine("Type a command (show, click NAME, wait SECONDS, ... quit).");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string said = Host.Run(line);
            if (said.Length > 0) Console.WriteLine(said.TrimEnd());
        }
    }
}
