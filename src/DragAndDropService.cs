/*
 * Picks up an IDraggable under the mouse when Fire is pressed and drops it when Fire is released.
 * A press raycasts against the drag mask and starts a drag. A release raycasts against the drop
 * mask, hands the object to an IDropTarget that accepts it, then ends the drag. CurrentDraggable
 * holds the object in hand, and null means nothing is being dragged.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using R3;
using Zenject;
using Coffee;

public class DragAndDropService : IInitializable, IDisposable
{
    private readonly LayerMask _dragMask;
    private readonly LayerMask _dropMask;
    private readonly Camera _mainCamera;
    private readonly InputService _inputService;

    private readonly ReactiveProperty<IDraggable> _currentDraggable = new ReactiveProperty<IDraggable>();
    private DisposableBag _bag;

    public ReadOnlyReactiveProperty<IDraggable> CurrentDraggable => _currentDraggable;
    public bool IsDragging => _currentDraggable.Value != null;

    public DragAndDropService(LayerMask dragMask, LayerMask dropMask, InputService input)
    {
        _dragMask = dragMask;
        _dropMask = dropMask;
        _inputService = input;
        // Camera.main is read once, so a camera tagged MainCamera must exist when the container
        // builds this service.
        _mainCamera = Camera.main;
    }

    public void Initialize()
    {
        _inputService.Fire.Subscribe(_ => 
        {
            CheckDraggable();

        }).AddTo(ref _bag);

        _inputService.FireCanceled.Subscribe(_ =>
        {
            CheckDrop();
        }).AddTo(ref _bag);
    }
    
    private void CheckDraggable()
    {
        var mousePos = Mouse.current.position.ReadValue();
        var ray = _mainCamera.ScreenPointToRay(mousePos);

        // The ray reaches 100 units. The collider that is hit must itself carry the IDraggable
        // component.
        if (Physics.Raycast(ray, out var hit, 100f, _dragMask) && hit.collider.TryGetComponent<IDraggable>(out var draggable))
        {
            StartDrag(draggable);
        }
    }

    private void CheckDrop()
    {
        // A release with nothing in hand does nothing.
        if (_currentDraggable.Value == null) return;

        var mousePos = Mouse.current.position.ReadValue();
        var ray = _mainCamera.ScreenPointToRay(mousePos);

        Debug.Log("Луч для проверки дропзоны");

        if (Physics.Raycast(ray, out var hit, 100f, _dropMask))
        {
            Debug.Log("Попал");
            // CanDrop is asked before OnDrop. A miss or a refusal still falls through to EndDrag,
            // so the object is always let go.
            if (hit.collider.TryGetComponent<IDropTarget>(out var dropZone) && dropZone.CanDrop(_currentDraggable.Value))
            {
                Debug.Log("Можно дропнуть");
                dropZone.OnDrop(_currentDraggable.Value);
            }
        }

        // Runs after OnDrop, so the drop target still sees the object as the current draggable.
        EndDrag();
    }
    
    public void StartDrag(IDraggable draggable)
    {
        // The value is set before OnDragStart, so CurrentDraggable subscribers see the new object
        // before it reacts.
        _currentDraggable.Value = draggable;
        draggable.OnDragStart();
    }

    public void EndDrag()
    {
        // This guard makes a second EndDrag call harmless.
        if (_currentDraggable.Value == null) return;
        
        _currentDraggable.Value.OnDragEnd();
        // Cleared only after OnDragEnd, so the object's own handler runs while it is still
        // current.
        _currentDraggable.Value = null;
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
