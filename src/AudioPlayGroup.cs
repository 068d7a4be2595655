using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The play list of one of AudioManager's groups, played on the group's source: PlayAudio plays the
/// last sound added, looping for music and environment sounds.
/// </summary>
public class AudioPlayGroup
{
    readonly AudioGroupTypes m_type;
    readonly List<string> m_list = new List<string>();
    AudioSource m_source;

    public AudioPlayGroup(AudioGroupTypes type)
    {
        m_type = type;
    }

    public void InitGroup(AudioSource source)
    {
        m_source = source;
    }

    public void InitList()
    {
        m_list.Clear();
    }

    public void AddFightToAudioGroup(string name)
    {
        m_list.Add(name);
    }

    public void AddMusicToAudioGroup(string name)
    {
        m_list.Add(name);
    }

    public void AddEnvirToAudioGroup(string name)
    {
        m_list.Add(name);
    }

    /// <summary>
    /// Clips are Resources "Audio/&lt;name&gt;".
    /// </summary>
    public void PlayAudio()
    {
        if (m_list.Count == 0)
            return;
        m_source.clip = Resources.Load<AudioClip>("Audio/" + m_list[m_list.Count - 1]);
        m_source.loop = m_type != AudioGroupTypes.Fight;
        m_source.Play();
    }

    public void StopAudio()
    {
        m_source.Stop();
    }
}
