/*
 * Moves a Unity CharacterController each frame from the latest move input. Initialize subscribes
 * to the input service's Move property and caches each value. Tick turns the cached input into
 * horizontal speed plus either ladder climbing or gravity, scaled by frame time. SetLadderState
 * switches the vertical mode, and Dispose ends the subscription.
 */
using System;
using R3;
using UnityEngine;
using Zenject;

namespace Coffee.Character
{
    public class CharacterMovementController : ICharacterMovement, ITickable,IInitializable,IDisposable
    {
        private readonly CharacterController _characterController;
        private IInputService _inputService;
        private readonly CharacterMovementSO _settings;
        
        private Vector2 _inputDirection;
        private bool _isOnLadder;
        
        private DisposableBag _disposableBag;

        public CharacterMovementController(IInputService inputService, CharacterController characterController, CharacterMovementSO settings)
        {
            _inputService = inputService;
            _characterController = characterController;
            _settings = settings;
        }

        public void Initialize()
        {
            _inputService.Move.Subscribe(v =>
            {
                _inputDirection = v;
            }).AddTo(ref _disposableBag);
        }
        
        public void Tick()
        {
            Vector3 movement = Vector3.zero;

            movement.x = _inputDirection.x*_settings.MoveSpeed;

            // On a ladder, vertical input drives climbing and gravity is skipped; grounded and off
            // a ladder, y stays zero. Gravity is applied as a fixed velocity, not accumulated.
            // Example: input (1, 0.5), MoveSpeed 5, ClimbSpeed 2 on a ladder gives (5, 1, 0) per
            // second before deltaTime.
            if (_isOnLadder)
                movement.y = _inputDirection.y*_settings.ClimbSpeed;
            else if (!_characterController.isGrounded) 
                movement.y = Physics.gravity.y;

            _characterController.Move(movement*Time.deltaTime);
        }
        
        public void SetLadderState(bool onLadder)
        {
            _isOnLadder = onLadder;
        }
        
        public void Dispose()
        {
            _disposableBag.Dispose();
        }
    }
}
