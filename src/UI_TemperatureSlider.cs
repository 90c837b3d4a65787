/*
 * Shows the temperature on a slider. When the value rises, the slider eases toward it over
 * _animationDuration. When it falls, the slider jumps there and the fill colour is taken from the
 * gradient. The system arrives through Construct, Start subscribes, and OnDestroy disposes the
 * subscription.
 */
using Cysharp.Threading.Tasks;
using R3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class UI_TemperatureSlider : MonoBehaviour
{
    [SerializeField] private Slider _slider;
    [SerializeField] private Image _fillImage;
    [SerializeField] private float _animationDuration = 0.5f;
    [SerializeField] private Gradient _sliderGradient;
    TemperatureSystem _temperatureSystem;
    DisposableBag _bag;

    [Inject]
    public void Construct(TemperatureSystem temperature)
    {
        _temperatureSystem = temperature;
    }

    void Start() 
    {
        _temperatureSystem.Temperature
            .Subscribe(OnTemperatureChanged)
            .AddTo(ref _bag);

        // The first value arrives on subscribe and normally animates upward without colouring, so
        // the initial fill colour is set here.
        UpdateSliderVisual(_temperatureSystem.Temperature.CurrentValue);
    }

    void OnTemperatureChanged(float newValue)
    {
        // Colour changes only on a fall, so a rise keeps the old colour until the next decrease.
        if (newValue > _slider.value)
        {
            AnimateSliderChange(newValue).Forget();
        }
        else
        {
            _slider.value = newValue;
            UpdateSliderVisual(newValue);
        }
    }

    async UniTaskVoid AnimateSliderChange(float targetValue)
    {
        float startValue = _slider.value;
        float elapsed = 0f;

        while (elapsed < _animationDuration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / _animationDuration;
            // The sine curve front-loads motion: halfway through the duration it is about 71% of
            // the way. Lerp clamps when the final step overshoots t = 1.
            float newValue = Mathf.Lerp(startValue, targetValue, Mathf.Sin(t * Mathf.PI * 0.5f));
            _slider.value = newValue;

            // Yields one frame per step, and ends when this object is destroyed.
            await UniTask.Yield(PlayerLoopTiming.Update, this.GetCancellationTokenOnDestroy());
        }

        // Guarantees the slider ends exactly on the target.
        _slider.value = targetValue;
    }

    void UpdateSliderVisual(float value)
    {
        // Divides by 100 to turn the 0 to 100 temperature into a gradient position, so 25 gives
        // 0.25.
        var t = value / 100;
        _fillImage.color = _sliderGradient.Evaluate(t);
    }

    void OnDestroy()
    {
        _bag.Dispose();
    }
}
