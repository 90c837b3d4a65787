/*
 * Acts as a drop target that accepts only coffee cups: a dropped item's object is destroyed, the
 * sound restarts from the beginning, and the injected coffee system is credited.
 */
using UnityEngine;
using Zenject;

public class CoffeeCharacter : MonoBehaviour, IDropTarget
{
    [Inject] private CoffeeSystem _coffee;

    [Header("Sound")]
    private AudioSource _audioSource;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public bool CanDrop(IDraggable draggable) => draggable is CoffeeCup;

    public bool OnDrop(IDraggable draggable)
    {
        Destroy(draggable.GameObject);
        PlaySound();
        _coffee.AddCoffee();
        return true;
    }

    private void PlaySound()
    {
        _audioSource.Stop();
        _audioSource.Play();
    }
}
