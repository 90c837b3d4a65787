/*
 * Runs a one-time intro on Start. It fades the first image in, holds it, fades it out and hides
 * it, then fades the second image in. Every wait uses the object's destroy token, so destroying
 * the object mid-intro cancels the sequence, and Start logs the interruption instead of throwing.
 */
using System;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.Linq;
using UnityEngine;

public class MainMenuLogic : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] private CanvasGroup _firstImageGroup; 
    [SerializeField] private CanvasGroup _secondImageGroup; 
    
    [Header("Settings")]
    [SerializeField] private float _fadeDuration = 1.5f;  
    [SerializeField] private float _displayDelay = 1.0f;  

    private async void Start()
    {
        try
        {
            await RunIntroSequence();
        }
        catch (OperationCanceledException)
        {
            Debug.Log("Интро было прервано.");
        }
    }

    private async UniTask RunIntroSequence()
    {
        await FadeCanvasGroup(_firstImageGroup, 0f, 1f, _fadeDuration);
        
        // Cancelled when the object is destroyed, like each frame of the fades.
        await UniTask.Delay(TimeSpan.FromSeconds(_displayDelay), cancellationToken: this.GetCancellationTokenOnDestroy());
        
        await FadeCanvasGroup(_firstImageGroup, 1f, 0f, _fadeDuration);
        // The first image is switched off only once its fade-out has reached zero.
        _firstImageGroup.gameObject.SetActive(false);

        await FadeCanvasGroup(_secondImageGroup, 0f, 1f, _fadeDuration);

        Debug.Log("Интро завершено, меню готово!");
    }

    private async UniTask FadeCanvasGroup(CanvasGroup group, float startAlpha, float endAlpha, float duration)
    {
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // For example, with a duration of 1.5 s and frames of 0.02 s, t climbs by about 0.0133
            // per frame and can pass 1 on the last frame, which Lerp clamps.
            float t = elapsed / duration;
            
            group.alpha = Mathf.Lerp(startAlpha, endAlpha, t);
            await UniTask.Yield(PlayerLoopTiming.Update, this.GetCancellationTokenOnDestroy());
        }

        // Sets the exact end value after the last, possibly overshot, frame; with a zero duration
        // the loop is skipped and only this line runs.
        group.alpha = endAlpha; 
    }
}
