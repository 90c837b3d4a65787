/*
 * Drains a coffee level from 100 toward 0 each frame while the level timer is not paused, and lets
 * callers top it up. Initialize makes two subscriptions held in one bag. One maps elapsed timer
 * seconds to a drain rate from the settings asset. The other subtracts that rate times frame time.
 * Dispose ends both.
 */
using R3;
using System;
using UnityEngine;
using Zenject;

public class CoffeeSystem : IInitializable, IDisposable
{
    TemperatureSettingsSO _settings;
    readonly ReactiveProperty<float> _coffeeLevel = new ReactiveProperty<float>(100);
    public ReadOnlyReactiveProperty<float> CoffeeLevel => _coffeeLevel;

    readonly ReactiveProperty<float> _currentRPS = new ReactiveProperty<float>();
    LevelTimer _levelTimer;
    DisposableBag _bag;

    public CoffeeSystem(TemperatureSettingsSO settings, LevelTimer timer)
    {
        _settings = settings;
        _levelTimer = timer;

        // Starting rate before Initialize; the timer subscription replaces it at once because an
        // R3 reactive property emits its current value on subscribe.
        _currentRPS.Value = _settings.LowRPS;
    }

    public void Initialize()
    {
        // Below 100 s the rate is LowRPS, from 100 s it is MiddleRPS, and from 200 s it is
        // HighRPS, so 150 s gives MiddleRPS. DistinctUntilChanged writes the rate only when the
        // band changes.
        _levelTimer.CurrentTimer
            .Select(time => time >= 200 ? _settings.HighRPS : time >= 100 ? _settings.MiddleRPS : _settings.LowRPS)
            .DistinctUntilChanged()
            .Subscribe(rps => _currentRPS.Value = rps)
            .AddTo(ref _bag);

        Observable.EveryUpdate().Where(_ => !_levelTimer.IsPaused).Subscribe(_ =>
        {
            var cutoff = _currentRPS.Value * Time.deltaTime;
            // At MiddleRPS 0.6 and a 1/60 s frame, the level falls by 0.01 per frame, held within
            // 0 to 100.
            _coffeeLevel.Value = Math.Clamp(_coffeeLevel.Value - cutoff, 0, 100);
        }).AddTo(ref _bag);
    }

    public void AddCoffee()
    {
        // Adds RestoreByWood, 20 by default, capped at 100, so a level of 90 becomes 100.
        _coffeeLevel.Value = Math.Clamp(_coffeeLevel.Value + _settings.RestoreByWood, 0, 100);
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
