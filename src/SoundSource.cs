using System.Linq;
using UnityEngine;

/// <summary>
/// Represents a sound source on an object that can play audio
/// </summary>
public class SoundSource : MonoBehaviour
{
    [SerializeField] private AudioClip audioClip;
    [SerializeField] private bool playOnEnable;
    [SerializeField] private string soundName = "Unknown Sound";
    [SerializeField, Range(0f, 1f)] private float volume = 1f;
    [SerializeField] private bool use3DSound = true;
    [SerializeField] private float maxDistance = 50f;
    [Tooltip("Список имён звуков (в SoundDesignManager) которые этот префаб может воспроизводить")]
    [SerializeField] private string[] allowedSoundNames = new string[0];

    private AudioSource _audioSource;
    private bool _hasPlayed = false;

    /// <summary>
    /// Builds the AudioSource before the first play. _hasPlayed limits playOnEnable to the first
    /// enable, so re-enabling does not replay the sound.
    /// </summary>
    private void OnEnable()
    {
        EnsureAudioSource();
        if (playOnEnable && !_hasPlayed)
        {
            PlaySound();
        }

        // Registers only when the manager already exists; a source enabled before it is created
        // stays unregistered.
        if (SoundDesignManager.Instance != null)
        {
            SoundDesignManager.Instance.RegisterSource(this);
        }
    }

    private void Start()
    {
        EnsureAudioSource();
    }

    private void OnDisable()
    {
        if (SoundDesignManager.Instance != null)
        {
            SoundDesignManager.Instance.UnregisterSource(this);
        }
    }

    private void EnsureAudioSource()
    {
        if (_audioSource == null)
        {
            _audioSource = GetComponent<AudioSource>();
            if (_audioSource == null)
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
            }
            
            // These settings apply once, when the source is first found or added; later Inspector
            // changes are not copied.
            _audioSource.clip = audioClip;
            _audioSource.volume = volume;
            _audioSource.playOnAwake = false;
            _audioSource.loop = false;
            _audioSource.spatialBlend = use3DSound ? 1f : 0f;
            _audioSource.maxDistance = maxDistance;
        }
    }

    public void PlaySound()
    {
        // Play the single assigned AudioClip on this source.
        if (audioClip == null)
        {
            Debug.LogWarning($"[SoundSource] No audio clip assigned on '{gameObject.name}'");
            return;
        }

        EnsureAudioSource();

        _audioSource.volume = volume;
        // PlayOneShot lets calls overlap instead of restarting the clip; the source's volume
        // already applies, so the clip plays at full scale.
        _audioSource.PlayOneShot(audioClip);
        _hasPlayed = true;

        Debug.Log($"[SoundSource] Playing '{soundName}' from '{gameObject.name}' at position {transform.position}");
    }

    /// <summary>
    /// Play a specific clip (resolved by name) on this source.
    /// </summary>
    public void PlayClipAtSource(AudioClip clip, float volumeOverride = -1f)
    {
        if (clip == null)
            return;

        EnsureAudioSource();

        // Any negative override means "use this source's own volume", which the source already
        // applies, so the scale is 1; 0 is a valid value and mutes the call.
        float vol = volumeOverride >= 0f ? volumeOverride : 1f;
        _audioSource.PlayOneShot(clip, vol);
    }

    /// <summary>
    /// External API: request this source to play a named sound. The caller/manager is responsible
    /// for only calling this for allowed sound names.
    /// </summary>
    public void PlayNamedSound(string name, AudioClip clip, float vol)
    {
        if (clip == null)
        {
            Debug.LogWarning($"[SoundSource] Requested clip is null for name {name}");
            return;
        }

        // The allowed-names list is not checked here; callers are expected to use CanPlaySound
        // first.
        PlayClipAtSource(clip, vol);
        Debug.Log($"[SoundSource] PlayNamedSound '{name}' on '{gameObject.name}'");
    }

    /// <summary>
    /// Public accessor for allowed sound names (read-only)
    /// </summary>
    public string[] AllowedSoundNames => allowedSoundNames;
    public bool HasAllowedSounds => allowedSoundNames != null && allowedSoundNames.Length > 0;

    public bool CanPlaySound(string name)
    {
        // An empty or null list allows no names at all.
        if (allowedSoundNames == null || allowedSoundNames.Length == 0)
            return false;

        foreach (var s in allowedSoundNames)
        {
            if (s == name) return true;
        }
        return false;
    }

    /// <summary>
    /// Sounds started with PlayOneShot also count here.
    /// </summary>
    public bool IsPlaying => _audioSource != null && _audioSource.isPlaying;

    /// <summary>
    /// Length of the assigned clip only, in seconds; returns 0 when no clip is set.
    /// </summary>
    public float GetClipLength()
    {
        if (audioClip != null)
            return audioClip.length;
        return 0f;
    }
}
