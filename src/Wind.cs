/*
 * Plays the wind clips in list order, each for its full length, and starts over from the first
 * clip when the list ends, until the object is destroyed. Null entries are skipped. Cancellation
 * is suppressed, so destroying the object ends the loop quietly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class Wind : MonoBehaviour
{
    [SerializeField] private AudioSource _source;
    [SerializeField] private List<AudioClip> windClips;
    
    
    private CancellationTokenSource _cts;

    private void Start()
    {
        StartWindSound(this.GetCancellationTokenOnDestroy()).Forget();
    }
    
    private async UniTaskVoid StartWindSound(CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            foreach (var clip in windClips)
            {
                if (clip == null) continue;

                _source.clip = clip;
                _source.Play();
                
                // SuppressCancellationThrow returns true instead of throwing when the object is
                // destroyed during the wait.
                bool cancelled = await UniTask.Delay(TimeSpan.FromSeconds(clip.length), cancellationToken: ct).SuppressCancellationThrow();
                if (cancelled) return;
            }
        }
    }
}
