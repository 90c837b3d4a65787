/*
 * Turns each Fire event from the injected input service into a raycast from the main camera
 * through the current mouse position, and calls OnClick on any IClickable found on the hit
 * collider. Initialize must run for clicks to be handled, and Dispose ends that subscription.
 */
using R3;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

public class ClickService : IInitializable, System.IDisposable
{
    private readonly LayerMask _clickMask;
    private readonly Camera _mainCamera;
    private readonly InputService _inputService;
    private DisposableBag _bag;

    public ClickService(LayerMask clickMask, InputService input)
    {
        _clickMask = clickMask;
        _inputService = input;
        // The camera is looked up once here, so a main camera must already exist when this service
        // is built.
        _mainCamera = Camera.main;
    }

    public void Initialize()
    {
        _inputService.Fire.Subscribe(_ => CheckClick()).AddTo(ref _bag);
    }
    
    private void CheckClick()
    {
        Vector2 mousePosition = Mouse.current.position.ReadValue();

        // Only colliders on the injected mask within 100 units count, and only the nearest hit is
        // checked.
        if (Physics.Raycast(_mainCamera.ScreenPointToRay(mousePosition), out RaycastHit hit, 100f, _clickMask))
        {
            if (hit.collider.TryGetComponent<IClickable>(out var clickable))
            {
                clickable.OnClick();
            }
        }
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
