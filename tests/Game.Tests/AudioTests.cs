using UnityEngine;
using Xunit;

public class AudioTests
{
    /// <summary>The manager is made on the first sound with the saved volumes; a sound plays its audio_cfg row on the effect source.</summary>
    [Fact]
    public void ASoundPlaysItsRowOnTheEffectSourceAtTheSavedVolume()
    {
        EngineHost.Reset();
        PlayerPrefs.SetFloat("VoiceVolume", 0.5f);
        PlayerPrefs.SetFloat("MusicVolume", 0.25f);
        AudioManager.PlayAudio(2, Vector3.one);
        AudioSource effect = GameObject.Find("AudioManager/FightSource").GetComponent<AudioSource>();
        Assert.Equal("equip", effect.clip.name);
        Assert.True(effect.isPlaying);
        Assert.Equal(0.5f, effect.volume);
        Assert.Equal(Vector3.one, effect.transform.position);
        Assert.Equal(0.25f, GameObject.Find("AudioManager/MusicSource").GetComponent<AudioSource>().volume);
        AudioManager.SetAudioVolume(0.75f);
        Assert.Equal(0.75f, GameObject.Find("AudioManager/EnvirSource").GetComponent<AudioSource>().volume);
    }

    /// <summary>Muting a muted source again keeps the volume that unmuting gives back.</summary>
    [Fact]
    public void UnmutingAfterTwoMutesRestoresTheVolume()
    {
        EngineHost.Reset();
        AudioManager.SetMusicVolume(0.25f);
        AudioManager.Instance.MusicMute = true;
        AudioManager.Instance.MusicMute = true;
        AudioManager.Instance.MusicMute = false;
        Assert.Equal(0.25f, GameObject.Find("AudioManager/MusicSource").GetComponent<AudioSource>().volume);
    }
}
