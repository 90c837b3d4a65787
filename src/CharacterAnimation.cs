/*
 * Drives a sprite character's walk animation from its CharacterController's horizontal speed,
 * flips the sprite to face the direction of motion, and plays the walk clip at a randomly varied
 * pitch whenever PlayWalkSound is called.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
    [SerializeField] private CharacterController _controller;
    [SerializeField] private Animator _animator;
    [SerializeField] private SpriteRenderer _spriteRenderer;

    [Header("Sounds")]
    private AudioSource _audioSource;
    [SerializeField] private AudioClip _walkClip;

    private bool isRight = true;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        _animator.SetFloat("Speed", Mathf.Abs(_controller.velocity.x));
        // flipX is written only when the direction changes, and zero velocity keeps the last
        // facing.
        if (_controller.velocity.x > 0f && !isRight)
        {
            _spriteRenderer.flipX = false;
            isRight = true;
        }
        else if (_controller.velocity.x < 0f && isRight)
        {
            _spriteRenderer.flipX = true;
            isRight = false;
        }
    }

    public void PlayWalkSound()
    {
        float randomPitch = Random.Range(0.85f, 1.15f);
        _audioSource.pitch = randomPitch;
        _audioSource.PlayOneShot(_walkClip);
    }
}
