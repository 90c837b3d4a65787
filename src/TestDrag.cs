/*
 * Test draggable that makes its rigidbody kinematic and disables its collider during a drag, then
 * restores both on release.
 */
using UnityEngine;
using Zenject;

public class TestDrag : MonoBehaviour, IDraggable
{
    [Inject]
    DragAndDropService _dragAndDropService;

    Rigidbody _rb;
    Collider _collider;
    public GameObject GameObject => gameObject;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
    }

    public void OnDragStart()
    {
        _rb.isKinematic = true;
        // Raycasts ignore a disabled collider, so the follow and drop rays hit what lies under the
        // object.
        _collider.enabled = false;
    }

    public void OnDragEnd()
    {
        _rb.isKinematic = false;
        _collider.enabled = true;
    }
}
