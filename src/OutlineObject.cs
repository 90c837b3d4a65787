/*
 * Highlights an object by swapping its renderer's material for the unlit one, then restores the
 * material it had at Awake.
 */
using UnityEngine;
using Zenject;

public class OutlineObject : MonoBehaviour,IOutline
{
    [SerializeField] private Material unlitMaterial;
    [SerializeField] private Renderer _renderer;
    
    
    private Material startMaterial;
    public GameObject GameObject => gameObject;

    private void Awake()
    {
        // Replaces any renderer set in the inspector, and falls back to a child renderer when this
        // object has none.
        _renderer = GetComponent<Renderer>();
        
        if (_renderer == null)
        {
            _renderer = GetComponentInChildren<Renderer>();
        }
        
        // Reading Renderer.material gives this object's own material instance, which StopOutline
        // later puts back.
        startMaterial = _renderer.material;
    }

    public void OnOutline()
    {
        _renderer.material = unlitMaterial;
    }

    public void StopOutline()
    {
        _renderer.material = startMaterial;
    }
}
