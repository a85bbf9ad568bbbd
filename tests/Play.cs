using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example as a player does: a scene, typed commands, and what they print.
/// </summary>
static class Play
{
    static readonly StringWriter output = new StringWriter();

    /// <summary>Starts the scene with these saved settings ("Key=value"); returns what its first frame printed.</summary>
    public static string Start(string scene, params string[] prefs)
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        foreach (string[] pref in prefs.Select(p => p.Split('=')))
        {
            if (int.TryParse(pref[1], out int number)) PlayerPrefs.SetInt(pref[0], number);
            else PlayerPrefs.SetString(pref[0], pref[1]);
        }
        UnityEngine.Random.InitState(7);
        return Printed(() => Program.Start(scene));
    }

    /// <summary>What these commands printed.</summary>
    public static string Do(params string[] commands)
    {
        return Printed(() => Array.ForEach(commands, Program.Run));
    }

    /// <summary>Waits frame by frame until the condition holds, at most the given seconds.</summary>
    public static string Until(Func<bool> condition, float seconds = 60f)
    {
        return Printed(() =>
        {
            for (int i = 0; i < seconds * 30 && !condition(); i++) Program.Run("wait 0.03");
        });
    }

    static string Printed(Action action)
    {
        int from = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(from);
    }

    public static GameObject Find(string name) { return Engine.objects.First(o => o.name == name); }
    public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<TextMesh>(name).text; }
    public static bool Shown(string name) { return Engine.objects.Any(o => o.name == name && o.activeInHierarchy); }
    public static bool Grey(string name) { return Get<SpriteRenderer>(name).color == Color.grey; }

    /// <summary>The cars that the spawn manager has put on the road.</summary>
    public static GameObject[] Cars(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Where(o => o.GetComponent<CarBehavior>() != null).ToArray();
    }

    /// <summary>Steers the player by touch to that x.</summary>
    public static void SteerTo(float x)
    {
        float from = Find("Player").transform.position.x;
        Do((x > from ? "hold right " : "hold left ") + Math.Abs(x - from) / 60f);
    }
}
