/*
 * Drains temperature from 100 toward 0 each frame while the timer is not paused, and AddWood
 * restores it. Initialize subscribes to the timer to pick a rate band, plus a per-frame drain,
 * both held in one bag. Dispose ends both.
 */
using R3;
using System;
using UnityEngine;
using Zenject;

public class TemperatureSystem : IInitializable, IDisposable
{
    TemperatureSettingsSO _settings;
    readonly ReactiveProperty<float> _temperature = new ReactiveProperty<float>(100);
    public ReadOnlyReactiveProperty<float> Temperature => _temperature;
    
    readonly ReactiveProperty<float> _currentRPS = new ReactiveProperty<float>();
    LevelTimer _levelTimer;
    DisposableBag _bag;

    public TemperatureSystem(TemperatureSettingsSO settings, LevelTimer timer)
    {
        _settings = settings;
        _levelTimer = timer;

        _currentRPS.Value = _settings.LowRPS;
    }

    public void Initialize()
    {
        // Below 300 s the rate is LowRPS, from 300 s it is MiddleRPS, and from 600 s it is
        // HighRPS. For example, 450 s gives MiddleRPS.
        _levelTimer.CurrentTimer
            .Select(time => time >= 600 ? _settings.HighRPS : time >= 300 ? _settings.MiddleRPS :  _settings.LowRPS)
            .DistinctUntilChanged()
            .Subscribe(rps => 
            {
                _currentRPS.Value = rps;
            
            })
            .AddTo(ref _bag);

        Observable.EveryUpdate().Where( _ => !_levelTimer.IsPaused).Subscribe(_ =>
        {
            var cutoff = _currentRPS.Value * Time.deltaTime;
            // At LowRPS 0.4, a full 100 reaches 0 after 250 s without wood.
            _temperature.Value = Math.Clamp(_temperature.Value - cutoff, 0, 100);

        }).AddTo(ref _bag);
    }

    public void AddWood()
    {
        // Capped at 100, so 85 plus the default 20 gives 100.
        _temperature.Value = Math.Clamp(_temperature.Value + _settings.RestoreByWood, 0, 100);
    }

    public void Dispose()
    {
        _bag.Dispose();
    }

}
