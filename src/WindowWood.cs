/*
 * Makes the wood draggable: during a drag its Rigidbody goes kinematic and its collider is
 * disabled so physics and raycasts ignore it, and on drop both are restored.
 */
using UnityEngine;
using Zenject;

public class WindowWood : MonoBehaviour,IDraggable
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
