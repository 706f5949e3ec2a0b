// The start: builds the scene, then reads a player's commands, one a line, and prints what came back.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        string data = Environment.GetEnvironmentVariable("WORD_GAME_DATA");
        if (string.IsNullOrEmpty(data))
            data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".word-game");
        string project;
        try { project = Game.FindProject(Directory.GetCurrentDirectory()); }
        catch (DirectoryNotFoundException) { project = Game.FindProject(AppContext.BaseDirectory); }
        Game.Start(project, data);
        Console.WriteLine("ready: " + Game.Command("show").Split('\n')[0]);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Console.WriteLine(Game.Command(line));
    }
}
