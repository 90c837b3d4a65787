using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, in the shape of the class the Input System generates: map Gameplay with
/// Move (W/A/S/D), Fire (left mouse button) and Escape.
/// </summary>
public class CoffeeActions : IDisposable
{
    public InputActionAsset asset { get; }

    private readonly InputActionMap m_Gameplay;
    private readonly InputAction m_Gameplay_Move;
    private readonly InputAction m_Gameplay_Fire;
    private readonly InputAction m_Gameplay_Escape;

    public CoffeeActions()
    {
        asset = ScriptableObject.CreateInstance<InputActionAsset>();
        m_Gameplay = asset.AddActionMap("Gameplay");
        m_Gameplay_Move = m_Gameplay.AddAction("Move", InputActionType.Value);
        m_Gameplay_Move.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        m_Gameplay_Fire = m_Gameplay.AddAction("Fire", InputActionType.Button, "<Mouse>/leftButton");
        m_Gameplay_Escape = m_Gameplay.AddAction("Escape", InputActionType.Button, "<Keyboard>/escape");
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(asset);
    }

    public void Enable()
    {
        asset.Enable();
    }

    public void Disable()
    {
        asset.Disable();
    }

    public GameplayActions @Gameplay => new GameplayActions(this);

    public struct GameplayActions
    {
        private readonly CoffeeActions m_Wrapper;

        public GameplayActions(CoffeeActions wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction @Move => m_Wrapper.m_Gameplay_Move;
        public InputAction @Fire => m_Wrapper.m_Gameplay_Fire;
        public InputAction @Escape => m_Wrapper.m_Gameplay_Escape;
    }
}
