/*
 * Asset holding ambient and footstep clips plus a master volume, created from the Configs menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AudioSettingsSO", menuName = "Configs/AudioSettingsSO")]
public class AudioSettingsSO : ScriptableObject
{
    public AudioClip AmbientWind;
    public AudioClip FootstepWood;
    public AudioClip WindSound;
    public float MasterVolume = 1f;
}
