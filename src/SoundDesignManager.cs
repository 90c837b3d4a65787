/*
 * Plays named clips from an inspector list, either as one-off 2D effects or as positioned 3D
 * effects, and can pick random sounds to play through registered SoundSource objects. Awake keeps
 * the first instance across scenes and builds a name-to-entry lookup. Callers register and
 * unregister SoundSource objects, and PlayRandomFromRegistered chooses a source, then one of its
 * allowed names, resolves that name in the lookup and hands the clip to the source. An optional
 * coroutine repeats this random pick on a fixed interval after a start delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundDesignManager : MonoBehaviour
{
    public static SoundDesignManager Instance { get; private set; }

    /// <summary>
    /// Each inspector entry holds the name used as its lookup key, its clip, and a default volume
    /// used unless an override is given.
    /// </summary>
    [System.Serializable]
    public class ScarySound
    {
        public string soundName;
        public AudioClip clip;
        [Range(0f, 1f)] public float volume = 1f;
    }

    [Header("Scary sounds (name must match AllowedSoundNames on SoundSource)")]
    [SerializeField] private ScarySound[] scarySounds = new ScarySound[0];

    [Header("Auto random playback (optional)")]
    [SerializeField] private bool autoTrigger = false;
    /// <summary>
    /// Seconds between automatic picks; Start replaces a value of zero or less with 30.
    /// </summary>
    [SerializeField] private float autoTriggerInterval = 30f;
    [SerializeField] private float autoTriggerStartDelay = 5f;

    private readonly Dictionary<string, ScarySound> _soundDictionary = new Dictionary<string, ScarySound>();
    private readonly List<SoundSource> _registeredSources = new List<SoundSource>();

    private readonly System.Random _rng = new System.Random();

    /// <summary>
    /// The previous picks are remembered so the next random choice can try to avoid repeating them.
    /// </summary>
    private SoundSource _lastPickedSource = null;
    private string _lastPlayedSoundName = null;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            BuildDictionary();

            Debug.Log("[SoundDesignManager] Awake: available sounds = " + string.Join(", ", GetAvailableSounds()));
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (autoTrigger)
        {
            if (autoTriggerInterval <= 0f) autoTriggerInterval = 30f;
            StartCoroutine(AutoTriggerRoutine());
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Null entries and entries with an empty name are skipped, and when two entries share a name
    /// the later one wins because the indexer overwrites.
    /// </summary>
    private void BuildDictionary()
    {
        _soundDictionary.Clear();
        if (scarySounds == null) return;

        foreach (var s in scarySounds)
        {
            if (s == null) continue;
            if (string.IsNullOrEmpty(s.soundName)) continue;
            _soundDictionary[s.soundName] = s;
        }
    }

    public void RegisterSource(SoundSource src)
    {
        if (src == null) return;

        // Registering the same source twice has no effect.
        if (!_registeredSources.Contains(src))
        {
            _registeredSources.Add(src);
            Debug.Log($"[SoundDesignManager] Registered '{src.gameObject.name}'. Total sources: {_registeredSources.Count}");
        }
    }

    public void UnregisterSource(SoundSource src)
    {
        if (src == null) return;

        if (_registeredSources.Remove(src))
        {
            Debug.Log($"[SoundDesignManager] Unregistered '{src.gameObject.name}'. Total sources: {_registeredSources.Count}");
        }
    }

    /// <summary>
    /// A negative volumeOverride (the default is -1) means the entry's own volume is used; any
    /// other value is clamped, so 1.5 plays at 1. The temporary object is destroyed 0.1 s after the
    /// clip ends, so a 2.0 s clip is removed at 2.1 s. Returns null for an unknown name or a
    /// missing clip.
    /// </summary>
    public AudioSource PlaySound(string soundName, float volumeOverride = -1f)
    {
        if (!_soundDictionary.TryGetValue(soundName, out var scarySound) || scarySound.clip == null)
        {
            Debug.LogWarning($"[SoundDesignManager] PlaySound: sound '{soundName}' not found or clip null");
            return null;
        }

        var go = new GameObject($"Sfx_{soundName}");
        go.transform.position = Vector3.zero;
        var src = go.AddComponent<AudioSource>();
        // A spatialBlend of 0 makes the sound fully 2D, so the zero position has no audible
        // effect.
        src.spatialBlend = 0f;
        src.clip = scarySound.clip;
        src.volume = (volumeOverride >= 0f) ? Mathf.Clamp01(volumeOverride) : scarySound.volume;
        src.Play();
        Destroy(go, scarySound.clip.length + 0.1f);
        return src;
    }

    public AudioSource PlaySoundAt(string soundName, Vector3 position, float volumeOverride = -1f)
    {
        if (!_soundDictionary.TryGetValue(soundName, out var scarySound) || scarySound.clip == null)
        {
            Debug.LogWarning($"[SoundDesignManager] PlaySoundAt: sound '{soundName}' not found or clip null");
            return null;
        }

        var go = new GameObject($"Sfx_{soundName}");
        go.transform.position = position;
        var src = go.AddComponent<AudioSource>();
        // The sound is fully 3D, heard up to 100 units away with logarithmic falloff.
        src.spatialBlend = 1f;
        src.clip = scarySound.clip;
        src.volume = (volumeOverride >= 0f) ? Mathf.Clamp01(volumeOverride) : scarySound.volume;
        src.maxDistance = 100f;
        src.rolloffMode = AudioRolloffMode.Logarithmic;
        src.Play();
        Destroy(go, scarySound.clip.length + 0.1f);
        return src;
    }

    public void PlayRandomFromRegistered()
    {
        int count = _registeredSources.Count;
        if (count == 0)
        {
            Debug.LogWarning("[SoundDesignManager] No registered SoundSource objects found.");
            return;
        }

        // Build list of valid sources (non-null and has at least one allowed sound)
        var validSources = new List<SoundSource>();
        foreach (var src in _registeredSources)
        {
            // A destroyed Unity object compares equal to null, so sources destroyed without being
            // unregistered are skipped here.
            if (src == null) continue;
            if (!src.HasAllowedSounds) continue;
            validSources.Add(src);
        }

        if (validSources.Count == 0)
        {
            Debug.LogWarning("[SoundDesignManager] Registered sources exist but none has allowed sounds.");
            return;
        }

        // Pick random source, avoid same as last (if possible)
        SoundSource chosenSource = null;
        if (validSources.Count == 1)
            chosenSource = validSources[0];
        else
        {
            // Up to 10 draws are made. With two sources where one was the last pick, each draw
            // repeats it with chance 1/2, so a repeat survives all 10 draws about once in 1024
            // picks and is then accepted.
            int attempts = 0;
            do
            {
                chosenSource = validSources[_rng.Next(validSources.Count)];
                attempts++;
            } while (chosenSource == _lastPickedSource && attempts < 10);
        }

        if (chosenSource == null)
        {
            Debug.LogWarning("[SoundDesignManager] Failed to pick a valid source.");
            return;
        }

        // Get allowed sounds
        var allowed = chosenSource.AllowedSoundNames;
        if (allowed == null || allowed.Length == 0)
        {
            Debug.LogWarning($"[SoundDesignManager] Picked source {chosenSource.gameObject.name} has no allowed sounds.");
            return;
        }

        // Pick a sound name, avoid same as last (if possible)
        string chosenName = null;
        if (allowed.Length == 1)
        {
            chosenName = allowed[0];
        }
        else
        {
            int attempts = 0;
            do
            {
                chosenName = allowed[_rng.Next(allowed.Length)];
                attempts++;
            } while (chosenName == _lastPlayedSoundName && attempts < 10);
        }

        // An allowed entry can itself be null or empty, and that ends this pick without playing
        // anything.
        if (string.IsNullOrEmpty(chosenName))
        {
            Debug.LogWarning("[SoundDesignManager] No chosen sound.");
            return;
        }

        // Resolve clip from dictionary
        if (!_soundDictionary.TryGetValue(chosenName, out var scarySound) || scarySound.clip == null)
        {
            Debug.LogWarning($"[SoundDesignManager] Sound '{chosenName}' not found in dictionary or clip is null.");
            return;
        }

        // Play on the chosen source
        chosenSource.PlayNamedSound(chosenName, scarySound.clip, scarySound.volume);

        // These are updated only after a successful play, so a failed pick leaves the earlier
        // choices as the ones to avoid.
        _lastPickedSource = chosenSource;
        _lastPlayedSoundName = chosenName;

        Debug.Log($"[SoundDesignManager] Played '{chosenName}' on '{chosenSource.gameObject.name}'");
    }

    /// <summary>
    /// Waits the start delay once, then makes a pick every interval until this object or its
    /// coroutine is stopped.
    /// </summary>
    private IEnumerator AutoTriggerRoutine()
    {
        yield return new WaitForSeconds(autoTriggerStartDelay);
        while (true)
        {
            PlayRandomFromRegistered();
            yield return new WaitForSeconds(autoTriggerInterval);
        }
    }

    public string[] GetAvailableSounds()
    {
        // Returns a copy of the current keys, so callers cannot change the lookup through it.
        var list = new List<string>(_soundDictionary.Keys);
        return list.ToArray();
    }

    /// <summary>
    /// Call this after changing scarySounds at runtime, because the lookup is built from the array
    /// only here and in Awake.
    /// </summary>
    public void RebuildDictionary()
    {
        BuildDictionary();
    }
}
