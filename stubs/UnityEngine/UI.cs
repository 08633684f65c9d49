// Stand-in for the Unity engine, not the engine itself: the UI components, the scene manager and
// the click delivery that the game's scripts, the start and the tests use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    // The start wires its click to a handler, as a scene does.
    public class Button : Behaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        // The start registers the builder of each scene.
        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        // At the end of the frame, or at once outside one. Static fields survive.
        public static void LoadScene(int index)
        {
            Host.pendingScene = index;
            if (!Host.busy)
                Host.LoadPendingScene();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public static class EventSystem
    {
        // A press of the shown button of that name; the handler's own object may be hidden.
        public static bool Click(string buttonName)
        {
            Button button = Host.objects.Where(o => o.name == buttonName && o.activeInHierarchy)
                .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button == null)
            {
                Console.WriteLine("No button " + buttonName + " is shown");
                return false;
            }
            Host.During(button.onClick);
            return true;
        }
    }
}
