/*
 * On Start, plays the start message once through the assigned source with PlayOneShot, which
 * leaves the source's clip unchanged.
 */
using UnityEngine;

public class Megafon : MonoBehaviour
{
    [SerializeField] private AudioSource _source;
    
    [Header("Клипы")]
    [SerializeField]private AudioClip StartMessage;

    private void Start()
    {
        PlayStartMessage();
    }

    private void PlayStartMessage()
    {
        _source.PlayOneShot(StartMessage);
    }
}
