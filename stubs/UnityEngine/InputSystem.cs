// Stand-in for Unity's Input System (UnityEngine.InputSystem). Not Unity: the mouse and keyboard
// are devices whose state the host changes, and each enabled action bound to a changed control
// fires started/performed/canceled as DESIGN.md describes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    public sealed class ButtonControl
    {
        internal readonly string path;

        internal ButtonControl(string path) => this.path = path;

        internal bool isPressed { get; private set; }

        /// <summary>The host's press or release.</summary>
        public void Change(bool pressed)
        {
            if (isPressed == pressed) return;
            isPressed = pressed;
            InputAction.ControlChanged(path);
        }
    }

    public sealed class Vector2Control
    {
        /// <summary>
        /// Moving the pointer fires no action here, unlike Unity, where an action bound to the
        /// mouse position is triggered by that change; code must read this value itself.
        /// </summary>
        Vector2 _value;

        public Vector2 ReadValue() => _value;

        /// <summary>The host's pointer move.</summary>
        public void Change(Vector2 value) => _value = value;
    }

    public sealed class Mouse
    {
        public static Mouse current { get; internal set; } = new();
        public Vector2Control position { get; } = new();
        public ButtonControl leftButton { get; } = new("<Mouse>/leftButton");
    }

    public sealed class Keyboard
    {
        public static Keyboard current { get; internal set; } = new();
        public ButtonControl wKey { get; } = new("<Keyboard>/w");
        public ButtonControl aKey { get; } = new("<Keyboard>/a");
        public ButtonControl sKey { get; } = new("<Keyboard>/s");
        public ButtonControl dKey { get; } = new("<Keyboard>/d");
        public ButtonControl escapeKey { get; } = new("<Keyboard>/escape");
    }

    public sealed class InputAction
    {
        static readonly List<InputAction> enabled = new();
        readonly InputActionType _type;
        readonly List<(string part, string path)> _bindings = new();
        bool _active;

        internal InputAction(InputActionType type, string binding)
        {
            _type = type;
            if (binding != null) _bindings.Add((null, binding));
        }

        public event Action<CallbackContext> started, performed, canceled;

        public void Enable()
        {
            if (!enabled.Contains(this)) enabled.Add(this);
        }

        public void Disable() => enabled.Remove(this);

        /// <summary>
        /// The composite name is ignored, and every composite is treated as a 2DVector, unlike
        /// Unity, which also supports other composites such as 1DAxis.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new(this);

        internal static void ResetDevices()
        {
            enabled.Clear();
            Mouse.current = new Mouse();
            Keyboard.current = new Keyboard();
        }

        internal static void ControlChanged(string path)
        {
            foreach (var action in enabled.Where(a => a._bindings.Any(b => b.path == path)).ToList())
                action.Update();
        }

        void Update()
        {
            if (_type == InputActionType.Button)
            {
                bool pressed = _bindings.Any(b => IsPressed(b.path));
                if (pressed == _active) return;
                _active = pressed;
                var context = new CallbackContext(pressed ? 1f : 0f);
                if (pressed)
                {
                    started?.Invoke(context);
                    performed?.Invoke(context);
                }
                else canceled?.Invoke(context);
                return;
            }

            // A 2DVector composite: Up, Down, Left and Right, normalized as Unity's default mode.
            float Part(string name) => _bindings.Any(b => b.part == name && IsPressed(b.path)) ? 1f : 0f;
            float x = Part("Right") - Part("Left"), y = Part("Up") - Part("Down");
            float length = MathF.Sqrt(x * x + y * y);
            if (length > 0f)
            {
                var value = new Vector2(x / length, y / length);
                if (!_active) started?.Invoke(new CallbackContext(value));
                _active = true;
                performed?.Invoke(new CallbackContext(value));
            }
            else if (_active)
            {
                _active = false;
                canceled?.Invoke(new CallbackContext(Vector2.zero));
            }
        }

        /// <summary>
        /// Only the left mouse button, W, A, S, D and Escape are known here, so a binding to any
        /// other path always reads as released, unlike Unity, which resolves any valid control
        /// path.
        /// </summary>
        static bool IsPressed(string path)
        {
            var keyboard = Keyboard.current;
            var control = new[] { Mouse.current.leftButton, keyboard.wKey, keyboard.aKey, keyboard.sKey, keyboard.dKey, keyboard.escapeKey }
                .FirstOrDefault(c => c.path == path);
            return control?.isPressed == true;
        }

        public readonly struct CompositeSyntax
        {
            readonly InputAction _action;

            internal CompositeSyntax(InputAction action) => _action = action;

            public CompositeSyntax With(string name, string binding)
            {
                _action._bindings.Add((name, binding));
                return this;
            }
        }

        public readonly struct CallbackContext
        {
            readonly object _value;

            internal CallbackContext(object value) => _value = value;

            public T ReadValue<T>() where T : struct => (T)_value;
        }
    }

    public sealed class InputActionMap
    {
        readonly List<InputAction> _actions = new();

        internal InputActionMap(string name) => this.name = name;

        public string name { get; }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(type, binding);
            _actions.Add(action);
            return action;
        }

        public void Enable() => _actions.ForEach(a => a.Enable());
        public void Disable() => _actions.ForEach(a => a.Disable());
    }

    public sealed class InputActionAsset : ScriptableObject
    {
        readonly List<InputActionMap> _maps = new();

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap(name);
            _maps.Add(map);
            return map;
        }

        /// <summary>
        /// Only an exact, case-sensitive name matches here, unlike Unity, which compares names
        /// without regard to case and also accepts an action map ID.
        /// </summary>
        public InputActionMap FindActionMap(string nameOrId) => _maps.FirstOrDefault(m => m.name == nameOrId);
        public void Enable() => _maps.ForEach(m => m.Enable());
        public void Disable() => _maps.ForEach(m => m.Disable());

        // As in Unity, destroying the asset disables its actions.
        void OnDestroy() => Disable();
    }
}
