using UnityEngine;

public class SoundService : ISoundService
{
    private readonly AudioSettingsSO _settings;
    private readonly AudioSource _source;

    public SoundService(AudioSettingsSO settings)
    {
        _settings = settings;
        _source = new GameObject("SoundService").AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays on the service's own 2D source at volume times MasterVolume; a null clip is ignored.
    /// </summary>
    public void Play2D(AudioClip clip, float volume = 1f)
    {
        if (clip == null) return;

        _source.clip = clip;
        _source.volume = volume * _settings.MasterVolume;
        _source.Play();
    }

    /// <summary>
    /// Uses the asset's MasterVolume, not a per-call volume; null input is ignored.
    /// </summary>
    public void PlaySpatial(AudioClip clip, AudioSource source)
    {
        if (source == null || clip == null) return;

        source.clip = clip;
        source.volume = _settings.MasterVolume;
        source.Play();
    }

}
