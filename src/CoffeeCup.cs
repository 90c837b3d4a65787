/*
 * Makes the cup draggable: while it is held, its Rigidbody is kinematic and its collider is off,
 * so physics and raycasts pass it by, and dropping it restores both.
 */
using UnityEngine;
using Zenject;

public class CoffeeCup : MonoBehaviour,IDraggable
{
    [Inject] private DragAndDropService _dragAndDropService;
    
    private Rigidbody _rb;
    private Collider _collider;
    public GameObject GameObject => gameObject;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
    }

    public void OnDragStart()
    {
        _rb.isKinematic = true;
        _collider.enabled = false;
    }

    public void OnDragEnd()
    {
        _rb.isKinematic = false;
        _collider.enabled = true;
    }
}
