/*
 * Turns system values into three events: temperature reaching 0, coffee reaching 0, and the timer
 * reaching 300 s. UI subscribes to these streams. Initialize creates the subscriptions and Dispose
 * releases them.
 */
using R3;
using System;
using UnityEngine;
using Zenject;

public class LevelLogic : IInitializable, IDisposable
{
    TemperatureSystem _temperatureSystem;
    CoffeeSystem _coffeeSystem;
    LevelTimer _levelTimer;
    DisposableBag _bag;

    Subject<Unit> _tempOver = new();
    Subject<Unit> _coffeeOver = new();
    Subject<Unit> _levelComplete = new();
    public Observable<Unit> TempOver => _tempOver;
    public Observable<Unit> CoffeeOver => _coffeeOver;
    public Observable<Unit> LevelComplete => _levelComplete;

    public LevelLogic(TemperatureSystem temperature, CoffeeSystem coffee, LevelTimer timer)
    {
        _temperatureSystem = temperature;
        _coffeeSystem = coffee;
        _levelTimer = timer;
    }

    public void Initialize()
    {
        // Both systems clamp their values at 0, so the value lands exactly on 0 and matches. A
        // property that stays at 0 does not emit again.
        _temperatureSystem.Temperature
            .Where(v => v <= 0)
            .Subscribe(_ => GameOverTemperature())
            .AddTo(ref _bag);

        _coffeeSystem.CoffeeLevel
            .Where(v => v <= 0)
            .Subscribe(_ => GameOverCoffee())
            .AddTo(ref _bag);

        // The timer keeps rising unless paused, so from 300 s this emits on every timer update.
        _levelTimer.CurrentTimer
            .Where(v => v >= 300)
            .Subscribe(_ => OnLevelComplete())
            .AddTo(ref _bag);
    }

    private void GameOverTemperature()
    {
        _tempOver.OnNext(Unit.Default);
    }

    private void GameOverCoffee()
    {
        _coffeeOver.OnNext(Unit.Default);
    }

    private void OnLevelComplete()
    {
        _levelComplete.OnNext(Unit.Default);
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
