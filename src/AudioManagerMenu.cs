/*
 * Keeps a single menu-music player alive across scene loads and owns a master volume that is
 * clamped to 0..1, saved in PlayerPrefs and applied to both AudioListener and the music source.
 * The first instance to wake sets up its source, loads and applies the saved volume, and may start
 * the clip, while later copies destroy themselves.
 */
using UnityEngine;

public class AudioManagerMenu : MonoBehaviour
{
    public static AudioManagerMenu Instance { get; private set; }

    [SerializeField] private AudioClip menuMusic;
    [SerializeField] private bool playOnStart = true;
    [SerializeField] private bool loop = true;

    private AudioSource _musicSource;
    private const string VolumeKey = "master_volume";

    private float _volume = 1f;
    public float Volume => _volume;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            // The source is created before ApplyVolume so that the loaded volume reaches it as
            // well as the listener.
            EnsureAudioSource();
            LoadVolume();
            ApplyVolume();

            if (playOnStart && menuMusic != null)
                PlayMenuMusic();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Reuses an AudioSource already on the object or adds one, and turns off playOnAwake so that
    /// only PlayMenuMusic starts playback.
    /// </summary>
    private void EnsureAudioSource()
    {
        _musicSource = GetComponent<AudioSource>();
        if (_musicSource == null)
            _musicSource = gameObject.AddComponent<AudioSource>();

        _musicSource.playOnAwake = false;
        _musicSource.loop = loop;
        _musicSource.clip = menuMusic;
    }

    public void PlayMenuMusic()
    {
        if (menuMusic == null)
            return;

        if (_musicSource == null)
            EnsureAudioSource();

        if (_musicSource.clip != menuMusic)
            _musicSource.clip = menuMusic;

        _musicSource.loop = loop;
        _musicSource.volume = _volume;
        _musicSource.Play();
    }

    public void StopMusic()
    {
        if (_musicSource != null && _musicSource.isPlaying)
            _musicSource.Stop();
    }

    public void SetVolume(float value)
    {
        // For example, 1.4 is stored as 1 and -0.2 as 0, under the same key LoadVolume reads,
        // which defaults to 1 when nothing is saved.
        _volume = Mathf.Clamp01(value);
        ApplyVolume();
        PlayerPrefs.SetFloat(VolumeKey, _volume);
    }

    private void ApplyVolume()
    {
        AudioListener.volume = _volume;

        if (_musicSource != null)
            _musicSource.volume = _volume;
    }

    private void LoadVolume()
    {
        _volume = PlayerPrefs.GetFloat(VolumeKey, 1f);
    }
}
