// The start: does the engine's part for the game's scripts through the engine stand-in. It loads
// scene 0, reads a player's commands from standard input, one a line, and after each prints what
// the screen shows. Game time passes only on "wait".
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Main prints the screen once after loading, then hands each trimmed line to Run and reprints the
/// screen whenever Run accepts the command. Print walks each root's transform children depth-first,
/// indenting two spaces a level. An exception from a command goes to standard error so the loop
/// keeps reading, and OnApplicationQuit is sent at end of input as well as on quit.
/// </summary>
public static class Program
{
    const string Commands = "click <button>, wait <seconds>, pause, resume or quit";

    public static void Main()
    {
        Scene0.Load();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                // Splitting into at most two words keeps spaces inside a button name, so "click
                // New Pet" clicks "New Pet".
                if (Run(line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries)))
                    PrintScreen();
                else
                    Console.WriteLine("Not a command: " + line + " (" + Commands + ")");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        Host.Send("OnApplicationQuit");
    }

    /// <summary>
    /// Returns false only for unknown input, and a blank line counts as accepted, so it just
    /// reprints the screen.
    /// </summary>
    static bool Run(string[] words)
    {
        float seconds;
        if (words.Length == 2 && words[0] == "click")
            EventSystem.Click(words[1]);
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            Host.RunFor(seconds);
        else if (words.Length == 1 && words[0] == "pause")
        {
            // Pause sends focus loss before the pause, and resume reverses that order.
            Host.Send("OnApplicationFocus", false);
            Host.Send("OnApplicationPause", true);
        }
        else if (words.Length == 1 && words[0] == "resume")
        {
            Host.Send("OnApplicationPause", false);
            Host.Send("OnApplicationFocus", true);
        }
        else
            return words.Length == 0;
        return true;
    }

    // Each shown object, indented under its parent, with its text, sprite or palette.
    static void PrintScreen()
    {
        Console.WriteLine("--- screen ---");
        Host.Roots.ForEach(o => Print(o, ""));
    }

    static void Print(GameObject obj, string indent)
    {
        Image image = obj.GetComponent<Image>();
        SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
        // Returning here also skips the object's children.
        if (!obj.activeSelf || (image && !image.enabled) || (sprite && !sprite.enabled))
            return;
        Text text = obj.GetComponent<Text>();
        PaletteSwapLookup palette = obj.GetComponent<PaletteSwapLookup>();
        // An Image's sprite wins over a SpriteRenderer's, then a palette texture, but text wins
        // over all three.
        UnityEngine.Object shows = image ? image.sprite : sprite ? sprite.sprite : palette ? (UnityEngine.Object)palette.LookupTexture : null;
        string line = indent + obj.name;
        if (text)
            line += ": " + (text.text ?? "").Replace("\n", "\n" + indent + "    ");
        else if (shows)
            line += ": " + shows.name;
        Console.WriteLine(line);
        for (int i = 0; i < obj.transform.childCount; i++)
            Print(obj.transform.GetChild(i).gameObject, indent + "  ");
    }
}
