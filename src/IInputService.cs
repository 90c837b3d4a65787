/*
 * Input: reactive move vector, interact events, action map switching, and enabling or disabling
 * input.
 */
using R3;
using UnityEngine;

public interface IInputService
{
    ReadOnlyReactiveProperty<Vector2> Move { get; }

    Observable<Unit> Interact { get; }
    
    void SwitchActionMap(string mapName);

    void ToggleInput(bool enabled);
}
