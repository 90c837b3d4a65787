/*
 * Pauses and resumes this object's AudioSource whenever the level manager's paused flag changes.
 */
using Coffee;
using R3;
using UnityEngine;
using Zenject;

public class AudioStopper : MonoBehaviour
{
    [Inject] private LevelManager _levelManager;
    private AudioSource _source;


    DisposableBag _bag;
    private void Awake()
    {
        _source = GetComponent<AudioSource>();
    }

    private void Start()
    {
        _levelManager.IsPaused
            .Subscribe(v => ToggleAudioPlay(v))
            .AddTo(ref _bag);
    }

    private void ToggleAudioPlay(bool isPaused)
    {
        if (isPaused)
            _source.Pause();
        else
            _source.UnPause();
    }

    private void OnDestroy()
    {
        // Disposing the bag ends the subscription, so no pause callback reaches a destroyed
        // source.
        _bag.Dispose();
    }

}
