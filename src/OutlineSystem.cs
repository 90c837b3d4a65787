/*
 * Each frame, raycasts from the main camera through the mouse position and keeps at most one
 * IOutline highlighted. A newly hit outline is lit after the previous one is cleared. Hitting the
 * same outline again changes nothing, and hitting anything else or nothing clears it.
 */
using R3;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

public class OutlineSystem : IInitializable, ITickable,System.IDisposable
{
    private readonly Camera _mainCamera;
    private IOutline _currentOutline;
    private DisposableBag _bag;

    public OutlineSystem(InputService input)
    {
        _mainCamera = Camera.main;
    }
    
    public void Initialize()
    {
        
    }
    
    public void Tick()
    {
        var mousePos = Mouse.current.position.ReadValue();
        Ray ray = _mainCamera.ScreenPointToRay(mousePos);

        if (Physics.Raycast(ray, out RaycastHit hit, 100f))
        {
            if (hit.collider.TryGetComponent<IOutline>(out var outline))
            {
                if (_currentOutline != outline)
                {
                    ClearCurrentOutline();

                    _currentOutline = outline;
                    _currentOutline.OnOutline();
                }
                return;
            }
        }
        
        ClearCurrentOutline();
    }

    private void ClearCurrentOutline()
    {
        // The cast to UnityEngine.Object uses Unity's null check, so an outline whose object was
        // destroyed is dropped without calling into it.
        var obj = _currentOutline as UnityEngine.Object;
        
        if (obj != null)
        {
            _currentOutline.StopOutline();
        }
        _currentOutline = null;
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
