using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start does: scene 0 on a fresh save folder.
public abstract class Game : IDisposable
{
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    protected Game()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Mother.oscillator = 0;
        Mother.currentPalette = 0;
        Scene0.Load();
    }

    public void Dispose()
    {
        Directory.Delete(saveFolder, true);
    }

    protected static Pet pet => Mother.sPet;
    protected static bool Saved => File.Exists(Path.Combine(Application.persistentDataPath, PPSerialization.FILE_NAME));

    protected static void Click(string button)
    {
        Assert.True(EventSystem.Click(button));
    }

    protected static void Wait(float seconds)
    {
        Host.RunFor(seconds);
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Find<Text>(name).text;
    }

    // A new pet, hatched and shown (13.2 s after the click).
    protected static void Hatch()
    {
        Click("NewPet");
        Wait(14);
    }
}
