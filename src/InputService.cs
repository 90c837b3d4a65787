/*
 * Wraps the generated CoffeeActions class and republishes its callbacks as R3 streams. Move is a
 * property that holds the latest vector, and Fire press, Fire release and Escape press are Unit
 * events. All actions are enabled in the constructor, so events flow as soon as the container
 * creates the service.
 */
using R3;
using System;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputService : IInputService, IDisposable
{
    private readonly CoffeeActions _actions;
    public ReadOnlyReactiveProperty<Vector2> Move => _move;
    private readonly ReactiveProperty<Vector2> _move = new();

    public Observable<Unit> Interact => _interact;
    private readonly Subject<Unit> _interact = new();
    public Observable<Unit> Fire => _fire;
    private readonly Subject<Unit> _fire = new();
    public Observable<Unit> FireCanceled => _fireCanceled;
    private readonly Subject<Unit> _fireCanceled = new();

    public Observable<Unit> Escape => _escape;
    private readonly Subject<Unit> _escape = new();

    private DisposableBag _bag;

    public InputService()
    {
        _actions = new CoffeeActions();

        _actions.Gameplay.Move.performed += ctx => _move.Value = ctx.ReadValue<Vector2>();
        // Resetting to zero on cancel stops movement when input is released, instead of keeping
        // the last vector.
        _actions.Gameplay.Move.canceled += _ => _move.Value = Vector2.zero;

        // Fire uses started, so it fires on press. Its canceled callback fires on release, and
        // DragAndDropService pairs the two.
        _actions.Gameplay.Fire.started += _ => _fire.OnNext(Unit.Default);
        _actions.Gameplay.Fire.canceled += _ =>
        {
            _fireCanceled.OnNext(Unit.Default);
        };

        _actions.Gameplay.Escape.started += _ => _escape.OnNext(Unit.Default);
        _actions.Enable();
    }

    public void SwitchActionMap(string mapName)
    {
        // Disables every map first, so only the named map stays active. An unknown name leaves all
        // maps disabled.
        _actions.Disable();
        _actions.asset.FindActionMap(mapName)?.Enable();
    }

    public void ToggleInput(bool enabled)
    {
        // Enabling turns on every map, not only the one last chosen by SwitchActionMap.
        if (enabled) _actions.Enable();
        else _actions.Disable();
    }

    public void Dispose()
    {
        _actions.Dispose();
        _move.Dispose();
        _interact.Dispose();
        _fire.Dispose();
    }
}
