/*
 * Each frame during a drag, eases the dragged object toward the point where the mouse ray meets
 * the environment layer. It reads drag state from DragAndDropService.
 */
using R3;
using UnityEngine;
using Zenject;

public class DragTransformFollower : ITickable
{
    DragAndDropService _service;
    readonly Camera _camera;
    readonly LayerMask _environmentLayer;
    DisposableBag _bag;

    public DragTransformFollower(DragAndDropService service, LayerMask environmentLayer)
    {
        _service = service;
        _camera = Camera.main;
        _environmentLayer = environmentLayer;
    }

    public void Tick()
    {
        if (!_service.IsDragging) return;

        var mousePos = UnityEngine.InputSystem.Mouse.current.position.ReadValue();
        var ray = _camera.ScreenPointToRay(mousePos);

        if (Physics.Raycast(ray, out var hit, 100f, _environmentLayer))
        {
            var targetPos = hit.point;
            // Lifts the target 0.1 units along the surface normal so the object rests just off the
            // surface.
            targetPos += hit.normal * 0.1f;

            // Используем Lerp для плавного движения
            var targetT = _service.CurrentDraggable.CurrentValue.GameObject.transform;
            // The factor deltaTime × 15 is about 0.25 at 60 fps, so each frame covers about a
            // quarter of the remaining gap. Nothing moves on a frame when the ray misses.
            targetT.position = Vector3.Lerp(targetT.position, targetPos, Time.deltaTime * 15f);
        }
    }
}
