// Does Unity's part: loads the build's scenes and plays the player's input into the frame loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>Loads scene 0, the menu, as the game starts.</summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.HasQuit = false;
        Input.Hold(new string[0], new Dictionary<string, float>());
        Engine.LoadScene(0);
    }

    /// <summary>
    /// Plays one line of input: its buttons, keys and axes (Horizontal=-1) are held for a frame,
    /// or for N frames with a word *N; the word show prints what is on screen afterwards.
    /// </summary>
    public static void Play(string line)
    {
        var buttons = new List<string>();
        var axes = new Dictionary<string, float>();
        int frames = 1;
        bool show = false;
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] axis = word.Split('=');
            if (word == "show") show = true;
            else if (word.StartsWith('*') && int.TryParse(word.Substring(1), out int count)) frames = count;
            else if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) axes[axis[0]] = value;
            else buttons.Add(word);
        }
        for (int i = 0; i < frames && !Engine.HasQuit; i++)
        {
            Input.Hold(buttons, axes);
            Engine.Frame();
        }
        if (show) Show();
    }

    /// <summary>Prints every active object with its position, what its Texts show and its hidden Images.</summary>
    static void Show()
    {
        foreach (GameObject go in Engine.Objects)
        {
            Vector3 at = go.transform.position;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            string shown = text != null ? $" \"{text.text}\"" : "";
            string hidden = image != null && !image.enabled ? " (hidden)" : "";
            Console.WriteLine($"  {go.name} ({at.x:0.##}, {at.y:0.##}){shown}{hidden}");
        }
    }
}
