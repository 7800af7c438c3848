using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game at the menu, as the start does, with its saved preferences in a file of its own.</summary>
public abstract class GameTest
{
    protected readonly List<string> Events = new List<string>();

    protected GameTest()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "program-tests", "PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Engine.Output = Events.Add;
        Game.Start();
    }

    protected static void Play(string line) => Game.Play(line);

    /// <summary>Holds the buttons for a frame and lets go of them in the next.</summary>
    protected static void Press(string buttons)
    {
        Play(buttons);
        Play("");
    }

    protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
}
