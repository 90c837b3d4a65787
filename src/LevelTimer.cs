/*
 * Counts seconds elapsed in the level by adding frame time on each Zenject tick while IsPaused is
 * false.
 */
using R3;
using UnityEngine;
using Zenject;

public class LevelTimer :IInitializable, ITickable
{
    readonly ReactiveProperty<float> _currentTime = new ReactiveProperty<float>(0);
    public ReadOnlyReactiveProperty<float> CurrentTimer => _currentTime;

    public bool IsPaused { get; set; }

    public void Initialize()
    {

    }

    public void Tick()
    {
        if (IsPaused) return;

        _currentTime.Value += Time.deltaTime;
    }
}
