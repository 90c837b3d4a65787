using UnityEngine;

/// <summary>
/// Initializes audio managers on scene load
/// Creates AudioManager and SoundDesignManager if they don't exist
/// Stops menu music before starting game music
/// </summary>
public class SceneAudioInitializer : MonoBehaviour
{
    [SerializeField] private bool autoStartGame = true;

    /// <summary>
    /// Runs in Start, after every Awake, so a manager already carried over from an earlier scene is
    /// found and reused.
    /// </summary>
    private void Start()
    {
        // Ensure AudioManager exists
        if (AudioManager.Instance == null)
        {
            var audioManagerGO = new GameObject("AudioManager");
            audioManagerGO.AddComponent<AudioManager>();
        }

        // Ensure SoundDesignManager exists
        if (SoundDesignManager.Instance == null)
        {
            var soundDesignGO = new GameObject("SoundDesignManager");
            soundDesignGO.AddComponent<SoundDesignManager>();
        }

        // Stop menu music
        if (AudioManagerMenu.Instance != null)
        {
            // Menu music stops before game music starts, so the two never overlap.
            AudioManagerMenu.Instance.StopMusic();
        }

        // Start game music if enabled
        if (autoStartGame && AudioManager.Instance != null)
        {
            AudioManager.Instance.StartGameMusic();
            Debug.Log("[SceneAudioInitializer] Game music started");
        }
    }

    private void OnDestroy()
    {
        // Stop game music on scene unload
        if (AudioManager.Instance != null)
        {
            // Ends the playlist when the scene unloads, because the manager itself persists across
            // scenes.
            AudioManager.Instance.StopGameMusic();
        }
    }
}
