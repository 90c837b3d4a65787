/*
 * Each frame, maps level seconds onto a clock running from 22:00 to 06:00 over 300 real seconds
 * and writes it as HH:mm.
 */
using TMPro;
using UnityEngine;
using Zenject;

public class UI_Timer : MonoBehaviour
{
    [SerializeField] private TMP_Text _timerText;
    const float RealDurationSeconds = 300f;
    const int StartHour = 22;
    const int TotalInGameHours = 8;

    [Inject] LevelTimer _timer;

    void Update()
    {
        // At 150 seconds this is 4 hours, which shows 02:00.
        float totalGameHours = Mathf.Clamp01(_timer.CurrentTimer.CurrentValue / RealDurationSeconds) * TotalInGameHours;
        // Modulo 24 wraps past midnight, so 22 plus 5 hours is 27, shown as 3.
        float displayHour = (StartHour + totalGameHours) % 24f;

        int hours = Mathf.FloorToInt(displayHour);
        // The fraction gives minutes: 3.5 shows 03:30. Clamp01 holds the clock at 06:00 after 300
        // s.
        int minutes = Mathf.FloorToInt((displayHour - hours) * 60f);

        _timerText.text = $"{hours:00}:{minutes:00}";
    }
}
