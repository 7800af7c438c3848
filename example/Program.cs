// Starts the game at the menu, reads the player's input a frame a line and prints each event with the game time.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.Output = what => Console.WriteLine($"{Time.time:0.00} {what}");
        Game.Start();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Game.Play(line);
        }
    }
}
