/*
 * Inspector-edited asset holding the low, middle and high drain rates per second and the restore
 * amount read by both level systems.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TemperatureSettingsSO", menuName = "Configs/TemperatureSettingsSO")]
public class TemperatureSettingsSO : ScriptableObject
{
    public float LowRPS = 0.4f;
    public float MiddleRPS = 0.6f;
    public float HighRPS = 0.8f;
    public float MultiModifire = 1.5f;
    public float RestoreByWood = 20f;
}
