/*
 * Activates one of three panels when LevelLogic reports temperature out, coffee out or level
 * complete. Panels are only ever switched on here. Subscriptions start in Start, after injection,
 * and are released in OnDestroy.
 */
using R3;
using UnityEngine;
using Zenject;

public class UI_LevelLogic : MonoBehaviour
{
    [Inject] LevelLogic _logic;
    [SerializeField] GameObject _tempGO;
    [SerializeField] GameObject _coffeeGO;
    [SerializeField] GameObject _completeGO;

    DisposableBag _bag;

    private void Start()
    {
        _logic.TempOver
            .Subscribe(_ => ShowTemp())
            .AddTo(ref _bag);

        _logic.CoffeeOver
            .Subscribe(_ => ShowCoffee())
            .AddTo(ref _bag);

        _logic.LevelComplete
            .Subscribe(_ => ShowComplete())
            .AddTo(ref _bag);
    }

    private void ShowTemp()
    {
        _tempGO.SetActive(true);
    }

    private void ShowCoffee()
    {
        _coffeeGO.SetActive(true);
    }

    private void ShowComplete()
    {
        _completeGO.SetActive(true);
    }

    private void OnDestroy()
    {
        _bag.Dispose();
    }
}
