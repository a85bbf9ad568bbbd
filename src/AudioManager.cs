using UnityEngine;

/// <summary>
/// Plays the clips in Resources/Sounds on AudioSources kept on one object of the current scene. Mute
/// toggles those sources; a new scene starts with them on, so Music mutes them again for a player who
/// muted, and IsMuted keeps that choice.
/// </summary>
public static class AudioManager
{
    private static GameObject speaker;
    private static bool speakerMuted;

    public static bool IsMuted { get; private set; }

    public static void Play(string name)
    {
        Play(name, false, 1f, 0f);
    }

    public static void Play(string name, bool loop, float volume)
    {
        Play(name, loop, volume, 0f);
    }

    public static void Play(string name, bool loop, float volume, float delay)
    {
        AudioSource source = Speaker().AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sounds/" + name);
        source.loop = loop;
        source.volume = volume;
        source.mute = speakerMuted;
        source.PlayDelayed(delay);
    }

    public static void Mute()
    {
        GameObject sources = Speaker();
        speakerMuted = !speakerMuted;
        IsMuted = speakerMuted;
        foreach (AudioSource source in sources.GetComponents<AudioSource>())
        {
            source.mute = speakerMuted;
        }
    }

    private static GameObject Speaker()
    {
        //the object of an earlier scene is gone with it
        if (speaker == null)
        {
            speaker = new GameObject("AudioManager");
            speakerMuted = false;
        }
        return speaker;
    }
}
