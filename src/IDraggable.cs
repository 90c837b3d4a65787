/*
 * Draggable object exposing its GameObject and drag start and end notifications.
 */
using UnityEngine;

public interface IDraggable
{
    GameObject GameObject { get; }
    void OnDragStart();
    void OnDragEnd();
}
