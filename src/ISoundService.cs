/*
 * Plays clips in 2D at a volume defaulting to 1, or through a given AudioSource.
 */
using UnityEngine;

public interface ISoundService
{
    public void Play2D(AudioClip clip,float volume=1f);
    public void PlaySpatial(AudioClip clip, AudioSource source);
}
