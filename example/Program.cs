// The host's part of Unity: registers the scenes, loads the menu and plays frames from the lines typed on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Registers the scenes, loads the menu, then runs one command per input line until input ends or
// Host.Quitting is set. "click name" presses that button of the current scene; otherwise a leading
// number gives the frame count, default 1, and each non-numeric word names a held key, so "10 W"
// holds W for ten frames.
Scenes.Register();
SceneManager.LoadScene(0);
string line;
while (!Host.Quitting && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (words.Length == 2 && words[0] == "click")
        {
            Scenes.Buttons[words[1]]();
        }
        else
        {
            int frames = words.Length > 0 && int.TryParse(words[0], out int count) ? count : 1;
            KeyCode[] keys = words.Where(w => !int.TryParse(w, out _)).Select(Enum.Parse<KeyCode>).ToArray();
            for (int i = 0; i < frames && !Host.Quitting; i++)
            {
                Host.Frame(keys);
            }
        }
    }
    catch (Exception e) when (e is ArgumentException || e is KeyNotFoundException)
    {
        // An unknown button, or a key name that Enum.Parse rejects (it is case-sensitive, so "w"
        // fails), is printed here and the loop goes on to the next line.
        Console.WriteLine(e.Message);
    }
    PlayerMovement arrow = UnityEngine.Object.FindAnyObjectByType<PlayerMovement>();
    if (arrow != null)
    {
        Vector2 position = arrow.transform.position;
        Vector2 right = arrow.transform.right;
        Console.WriteLine($"arrow at ({position.x:0.00}, {position.y:0.00}), angle {Math.Atan2(right.y, right.x) * 180 / Math.PI:0;-0;0}");
    }
}
