/*
 * Works as a lid toggled by clicks and as a drop target. Each click flips between open and closed,
 * swaps the sprite and plays the matching clip. Only while the lid is open does it accept a
 * dragged TestDrag, which it destroys while adding wood to the injected temperature system.
 */
using UnityEngine;
using Zenject;

public class CookPlate : MonoBehaviour,IDropTarget, IClickable
{
    private TemperatureSystem _temperatureSystem;
    
    
    private bool _isOpened;
    private SpriteRenderer _spriteRenderer;
    [SerializeField] private Sprite _closeSprite;
    [SerializeField] private Sprite _openSprite;

    [Header("Sound")] 
    private AudioSource _audioSource;
    [SerializeField] private AudioClip _openClip;
    [SerializeField] private AudioClip _closeClip;

    [Inject]
    public void Construct(TemperatureSystem system)
    {
        _temperatureSystem = system;
    }

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public bool CanDrop(IDraggable draggable)
    {
        if (!_isOpened)
            return false;
        return draggable is TestDrag;
    }

    public bool OnDrop(IDraggable draggable)
    {
        // Destroys the dropped object itself and returns true to report the drop as handled.
        Destroy(draggable.GameObject);
        _temperatureSystem.AddWood();
        return true;
    }

    public void OnClick()
    {
        _isOpened = !_isOpened;
        if (_isOpened)
        {
            _spriteRenderer.sprite = _openSprite;
            PlaySound(_openClip);
        }
        else
        {
            _spriteRenderer.sprite = _closeSprite;
            PlaySound(_closeClip);
        }
    }

    private void PlaySound(AudioClip clip)
    {
        // Stopping before the clip is swapped makes the new clip start from its beginning and cuts
        // off any clip still playing.
        _audioSource.Stop();
        _audioSource.clip = clip;            
        _audioSource.Play();
    }
    
}
