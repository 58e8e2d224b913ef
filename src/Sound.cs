using System;
using UnityEngine;

/// <summary>
/// A named clip of SoundManager, played through the AudioSource it is given.
/// </summary>
[Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [NonSerialized]
    public AudioSource source;

    public void SetSource(AudioSource _source)
    {
        source = _source;
        source.clip = clip;
    }

    public void Play()
    {
        source.loop = false;
        source.Play();
    }

    public void PlayMusic()
    {
        source.loop = true;
        source.Play();
    }

    public void Stop()
    {
        source.Stop();
    }
}
