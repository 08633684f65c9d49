// Stand-in for the Unity engine, not the engine itself: the values, services and placeholder
// assets that the game's scripts call. Sounds, animations and particles are written to standard
// output, which is how a player at this stand-in hears and sees them.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Compares exactly here; Unity's Vector2 == counts two vectors as equal when they differ
        /// by less than a small tolerance.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.1 s every frame here, where Unity gives the measured length of the last frame.
        /// </summary>
        public static float deltaTime => Host.FrameLength;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // max excluded
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        // The save folder: the setting PERSISTENT_DATA_PATH, else a folder in the user's local data.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "pet-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Opens " + url);
        }
    }

    public static class Resources
    {
        // Every file of that folder under the Resources folder beside the program, in name order,
        // as named placeholders.
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            // A missing folder makes Directory.GetFiles throw here, where Unity's
            // Resources.LoadAll returns an empty array.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path);
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        public int lastPlayed = -1;

        public void SetTrigger(string trigger)
        {
            lastTrigger = trigger;
            Console.WriteLine(gameObject.name + " animates " + trigger);
        }

        public void Play(int state)
        {
            lastPlayed = state;
            Console.WriteLine(gameObject.name + " plays animation " + state);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip lastOneShot;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Music: " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("Music stops");
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1);
        }

        /// <summary>
        /// The volume is ignored here; Unity scales the one-shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volume)
        {
            lastOneShot = clip;
            Console.WriteLine("Sound: " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        public int lastEmitted;

        public void Emit(int count)
        {
            lastEmitted = count;
            Console.WriteLine(count + " particles");
        }
    }
}
