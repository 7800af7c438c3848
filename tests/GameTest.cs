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
        // Static engine and prefs state is shared, so the tests run one at a time and use a file
        // apart from the player's own score.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "program-tests", "PlayerPrefs.txt");
        // Each test starts with no saved high score.
        PlayerPrefs.DeleteAll();
        // A fixed seed makes waves and loot repeat from run to run.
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

    protected static GameController Controller => GameController.instance;

    protected static PlayerBehaviour Player => Controller.Player.GetComponent<PlayerBehaviour>();

    /// <summary>Chooses Play on the menu; the game scene has then run its first frame.</summary>
    protected static void StartGame()
    {
        // The highlight starts on the top item, the tutorial, and one Down picks Play.
        Press("Down");
        Press("Submit");
    }

    /// <summary>Picks the talisman that many places on and shapeshifts into it.</summary>
    protected static void Shift(int talismanPresses)
    {
        for (int i = 0; i < talismanPresses; i++) Press("ActionOne");
        Press("ActionTwo");
    }

    /// <summary>Puts an enemy into the arena as a wave does.</summary>
    protected static GameObject Spawn(GameObject prefab, float x, float y)
    {
        // Kills lower EnemyCount, so each spawned enemy raises it first, as a wave does.
        Controller.EnemyCount++;
        return (GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }
}
