using System;
using UnityEngine;

// The start: plays the host's part, reading the player's commands until "quit" or the end of input.
Player.Start();
for (string line; !Host.Quitting && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    try
    {
        Player.Do(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
