/*
 * Keeps one music player alive across scenes, plays the track list in turn in fixed-length slots
 * until a total game time runs out, and owns a master volume saved in player prefs. Awake keeps
 * the first instance and destroys later copies. StartGameMusic restarts the playlist coroutine,
 * and StopGameMusic ends it and stops the source.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [System.Serializable]
    public struct Track
    {
        public string name;
        public AudioClip clip;
    }

    [SerializeField] private Track[] tracks = { };
    [SerializeField] private float trackDuration = 300f; // 5 minutes = 300 seconds
    [SerializeField] private float totalGameDuration = 900f; // 15 minutes = 900 seconds

    public static AudioManager Instance { get; private set; }

    private AudioSource _source;
    private Coroutine _playlistCoroutine;
    private float _masterVolume = 1f;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            EnsureSource();
            // EnsureSource sets the default volume first; ApplyVolume then pushes the saved value
            // to both the source and the global listener.
            _masterVolume = PlayerPrefs.GetFloat("master_volume", 1f);
            ApplyVolume();

        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // A destroyed duplicate must not clear the live instance.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void EnsureSource()
    {
        _source = GetComponent<AudioSource>();
        if (_source == null)
        {
            _source = gameObject.AddComponent<AudioSource>();
        }
        _source.playOnAwake = false;
        _source.loop = false;
        _source.spatialBlend = 0f;
        _source.volume = _masterVolume;
    }

    public void StartGameMusic()
    {
        if (tracks == null || tracks.Length == 0)
        {
            Debug.LogWarning("AudioManager: no tracks assigned.");
            return;
        }

        StopGameMusic();
        // Stopping first keeps two playlists from driving the same source.
        _playlistCoroutine = StartCoroutine(PlaylistRoutine());
    }

    private IEnumerator PlaylistRoutine()
    {
        float elapsed = 0f;
        int index = 0;

        while (elapsed < totalGameDuration)
        {
            // Modulo wraps the list: with two tracks and three 300-second slots in 900 seconds,
            // the third slot replays the first track. A null clip leaves its slot silent.
            Track track = tracks[index % tracks.Length];
            
            if (track.clip != null)
            {
                _source.clip = track.clip;
                _source.volume = _masterVolume;
                _source.Play();
            }

            // Caps the last slot at the time left, so 400-second slots in 900 seconds run 400, 400
            // and 100.
            float playTime = Mathf.Min(trackDuration, totalGameDuration - elapsed);
            
            float timer = 0f;
            while (timer < playTime)
            {
                timer += Time.deltaTime;
                elapsed += Time.deltaTime;
                yield return null;
            }

            // Cuts off a clip longer than its slot; a shorter clip leaves silence until the slot
            // ends.
            if (_source.isPlaying)
            {
                _source.Stop();
            }

            index++;
        }

        Debug.Log("AudioManager: total game duration reached, stopping music.");
        _playlistCoroutine = null;
    }

    public void StopGameMusic()
    {
        if (_playlistCoroutine != null)
        {
            StopCoroutine(_playlistCoroutine);
            _playlistCoroutine = null;
        }

        if (_source != null && _source.isPlaying)
        {
            _source.Stop();
        }
    }

    public void SetMasterVolume(float value)
    {
        // Clamped to 0..1 before saving, so 1.5 is stored as 1.
        _masterVolume = Mathf.Clamp01(value);
        ApplyVolume();
        PlayerPrefs.SetFloat("master_volume", _masterVolume);
    }

    private void ApplyVolume()
    {
        if (_source != null)
        {
            _source.volume = _masterVolume;
        }

        // Глобально управляет громкостью всех звуков вроде клавиатуры и т.д
        AudioListener.volume = _masterVolume;
    }

}
