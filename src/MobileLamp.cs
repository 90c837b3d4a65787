/*
 * Lets the lamp be dragged: picking it up makes its Rigidbody kinematic and disables its collider
 * so physics and raycasts ignore it, and releasing it turns both back on.
 */
using UnityEngine;
using Zenject;

public class MobileLamp : MonoBehaviour,IDraggable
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
