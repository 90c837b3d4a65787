// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener). Not Unity: a device that
// plays nothing; each clip that starts prints one "[audio]" line, and isPlaying follows game time.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name and a length.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new() { name = name, length = (float)lengthSamples / frequency };
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        float _end, _oneShotEnd, _pausedAt;
        bool _playing, _paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying =>
            !_paused && (_playing && (loop || Engine.GameTime < _end) || Engine.GameTime < _oneShotEnd);

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _paused = false;
            _end = Engine.GameTime + clip.length;
            Print(clip, volume);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            _oneShotEnd = Math.Max(_oneShotEnd, Engine.GameTime + clip.length);
            Print(clip, volume * volumeScale);
        }

        public void Stop()
        {
            _playing = false;
            _oneShotEnd = 0f;
        }

        public void Pause()
        {
            if (_paused) return;
            _paused = true;
            _pausedAt = Engine.GameTime;
        }

        public void UnPause()
        {
            if (!_paused) return;
            _paused = false;
            _end += Engine.GameTime - _pausedAt;
            _oneShotEnd += Engine.GameTime - _pausedAt;
        }

        void Print(AudioClip played, float level) =>
            Console.WriteLine($"[audio] {gameObject.name}: {played.name} volume {level.ToString("0.###", CultureInfo.InvariantCulture)}");
    }
}
