// Drives the example's game as a player would: a fresh start on its own data folder, then commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string data;

    /// <summary>A new start; a new data folder unless one is given (a restart keeps the player's files).</summary>
    public static void Start(string keep = null, int seed = 7, string lang = "en_US.UTF-8")
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        data = keep ?? Path.Combine(Path.GetTempPath(), "word-game-test-" + Guid.NewGuid());
        UnityEngine.Random.InitState(seed);
        Debug.output = TextWriter.Null;
        Game.Start(Game.FindProject(AppContext.BaseDirectory), data);
    }

    public static string Do(params string[] commands)
    {
        return string.Join("\n", commands.Select(Game.Command));
    }

    public static Init Round { get { return SuckLess.FindFirst<Init>(Automata.I.ingame); } }
    public static DropZone Zone { get { return SuckLess.Get<DropZone>(Round.dropZone); } }

    /// <summary>Starts a round of that difficulty from Home.</summary>
    public static string[] NewRound(string difficulty = "Normal")
    {
        Do("click Play", "click " + difficulty, "wait 0.5");
        return Zone.word;
    }

    /// <summary>Drags every letter to its slot.</summary>
    public static void Solve()
    {
        var word = Zone.word;
        for (int i = 0; i < word.Length; i++)
            if (!Zone.GoodIndex(i)) Assert.StartsWith("dragged", Do("drag " + word[i] + " " + i));
    }
}
