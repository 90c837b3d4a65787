// Stand-in for Unity's drawing and UI components (Renderer, SpriteRenderer, Sprite, Material,
// Animator, CanvasGroup, UI Slider and Image, TextMeshPro's TMP_Text). Not Unity: they keep the
// values the scripts set and draw nothing; the host prints them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public sealed class Material : Object { }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> _floats = new();

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.GetValueOrDefault(name);
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = new(1f, 1f, 1f);
    }

    public class Slider : Behaviour
    {
        float _value;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public SliderEvent onValueChanged { get; } = new();

        /// <summary>Clamped to minValue..maxValue; a change calls the onValueChanged listeners.</summary>
        public float value
        {
            get => _value;
            set
            {
                value = Math.Clamp(value, minValue, maxValue);
                if (value == _value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }

        public class SliderEvent
        {
            readonly List<Action<float>> _listeners = new();

            public void AddListener(Action<float> call) => _listeners.Add(call);
            public void RemoveListener(Action<float> call) => _listeners.Remove(call);
            public void Invoke(float arg) => Array.ForEach(_listeners.ToArray(), listener => listener(arg));
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; }
    }
}
