using UnityEngine;

public class SoundService : ISoundService
{
    private readonly AudioSettingsSO _settings;
    private readonly AudioSource _source;

    public SoundService(AudioSettingsSO settings)
    {
        _settings = settings;
    }

    public void Play2D(AudioClip clip, float volume = 1f)
    {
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
