/*
 * Shows the coffee level on a slider. A rise animates with an ease-out over _animationDuration. A
 * fall is set at once and recolours the fill from a gradient. Construct receives the system by
 * injection, Start subscribes, and OnDestroy releases the subscription.
 */
using Cysharp.Threading.Tasks;
using R3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class UI_CoffeeSlider : MonoBehaviour
{
    [SerializeField] private Slider _slider;
    [SerializeField] private Image _fillImage;
    [SerializeField] private float _animationDuration = 0.5f;
    [SerializeField] private Gradient _sliderGradient;
    CoffeeSystem _coffeeSystem;
    DisposableBag _bag;

    [Inject]
    public void Construct(CoffeeSystem coffee)
    {
        _coffeeSystem = coffee;
    }

    void Start()
    {
        _coffeeSystem.CoffeeLevel
            .Subscribe(OnCoffeeChanged)
            .AddTo(ref _bag);

        // The first emission on subscribe usually takes the animated branch, which sets no colour,
        // so the starting colour is applied here.
        UpdateSliderVisual(_coffeeSystem.CoffeeLevel.CurrentValue);
    }

    void OnCoffeeChanged(float newValue)
    {
        // Only the falling branch updates the colour, so after a rise the colour stays as it was
        // until the next drop.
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
            // sin(t·π/2) eases out, so t = 0.5 covers about 71% of the distance. Mathf.Lerp clamps
            // the last step where t passes 1.
            float newValue = Mathf.Lerp(startValue, targetValue, Mathf.Sin(t * Mathf.PI * 0.5f));
            _slider.value = newValue;

            await UniTask.Yield(PlayerLoopTiming.Update, this.GetCancellationTokenOnDestroy());
        }

        // Snaps to the exact target once the loop ends.
        _slider.value = targetValue;
    }

    void UpdateSliderVisual(float value)
    {
        // Assumes a 0 to 100 range, so 50 maps to the gradient middle at 0.5.
        var t = value / 100;
        _fillImage.color = _sliderGradient.Evaluate(t);
    }

    void OnDestroy()
    {
        _bag.Dispose();
    }
}
