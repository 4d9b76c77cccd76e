using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays Unity's part: loads the menu, then reads lines of "SECONDS [KEY ...]" from standard input,
/// holds those keys for that many seconds of game time at 60 frames a second and prints a status line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(0);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Input.SetKeys(words.Skip(1).Select(Enum.Parse<KeyCode>));
            Engine.Run(float.Parse(words[0], CultureInfo.InvariantCulture));
            Console.WriteLine(Scenes.Status());
        }
    }
}
