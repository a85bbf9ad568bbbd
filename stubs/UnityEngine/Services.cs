// Stand-in of the Unity engine's saved settings, resources, rendering, sound and leaderboard, not the
// engine itself: nothing is drawn, the sound device prints what plays, and the leaderboard (a sign-in
// service) prints the scores reported and the board shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Kept in the file that the PLAYER_PREFS setting names (playerprefs.txt by default).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> saved;

        public static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "playerprefs.txt"; } }

        static Dictionary<string, string> Saved
        {
            get
            {
                if (saved == null)
                {
                    saved = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return saved;
            }
        }

        public static int GetInt(string key)
        {
            return Saved.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : 0;
        }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static string GetString(string key) { return Saved.TryGetValue(key, out string value) ? value : ""; }
        public static void SetString(string key, string value)
        {
            Saved[key] = value;
            Save();
        }
        public static void DeleteAll()
        {
            Saved.Clear();
            Save();
        }
        static void Save() { File.WriteAllLines(FilePath, Saved.Select(p => p.Key + "=" + p.Value)); }
    }

    /// <summary>Reads the files under Resources/ beside the program; each file is one asset, named by its file.</summary>
    public static class Resources
    {
        static string Folder(string path) { return Path.Combine(AppContext.BaseDirectory, "Resources", path); }

        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            return Directory.GetFiles(Folder(path)).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        public static T Load<T>(string path) where T : Object, new()
        {
            return LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(a => a.name == Path.GetFileName(path));
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour { }

    /// <summary>The sound device: it prints what plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;

        public void PlayDelayed(float delay)
        {
            Console.WriteLine("[sound] " + (clip == null ? "no clip" : clip.name) + (loop ? " looped" : " once") + " at volume " + volume
                              + (delay > 0f ? " after " + delay + " s" : "") + (mute ? " (muted)" : ""));
        }
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "InactiveGround" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
    }

    public static class Social
    {
        static readonly List<long> scores = new List<long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add(score);
            Console.WriteLine("[leaderboard] " + board + ": score " + score + " reported");
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[leaderboard] board shown: " + string.Join(", ", scores.OrderByDescending(s => s)));
        }
    }
}

// The scripts name this namespace; none of its members is called.
namespace UnityEngine.UI
{
    public class Text : Behaviour { }
}
