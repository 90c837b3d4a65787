/*
 * Plays a random clip from the list after a random wait, again and again, until the object is
 * destroyed. Each pass waits between the min and max delay, for example 30 to 40 seconds, then
 * picks and plays a clip. It then waits for the clip's length, so the next delay starts only after
 * the clip ends.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class GlobasSoundSystem : MonoBehaviour
{
    [SerializeField] private AudioSource _source;
    [SerializeField] private List<AudioClip> _scarySounds;
    
    [SerializeField] private float _minDelay = 30f;
    [SerializeField] private float _maxDelay = 40f;

    private System.Threading.CancellationTokenSource _cts;

    private void Start()
    {
        StartTerribleSounds().Forget();
    }

    private async UniTaskVoid StartTerribleSounds()
    {
        var ct = this.GetCancellationTokenOnDestroy();

        while (!ct.IsCancellationRequested)
        {
            float delay = UnityEngine.Random.Range(_minDelay, _maxDelay);

            await UniTask.Delay(TimeSpan.FromSeconds(delay), cancellationToken: ct);

            // The integer overload of Random.Range leaves out its upper bound, so the index runs
            // from 0 to Count - 1.
            int randomIndex = UnityEngine.Random.Range(0, _scarySounds.Count);
            var clip = _scarySounds[randomIndex];

            _source.clip = clip;
            _source.Play();

            await UniTask.Delay(TimeSpan.FromSeconds(clip.length), cancellationToken: ct);
        }
    }
}
