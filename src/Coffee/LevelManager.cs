/*
 * Tracks pause and level-end state. Initialize subscribes to Escape to toggle pause, and to three
 * level-logic signals that each end the level. Pausing sets IsPaused and freezes Unity time by
 * setting timeScale to 0; resuming sets it back to 1. Once the level has ended it stays paused,
 * because TogglePause and TryResumeGame both return early. Dispose restores timeScale to 1 and
 * drops every subscription.
 */
using System;
using R3;
using UnityEngine;
using Zenject;

namespace Coffee
{
    public class LevelManager:IInitializable,IDisposable
    {
        private InputService  _inputService;
        private LevelLogic _levelLogic;

        /// <summary>
        /// Read-only view of _isPaused, which starts false.
        /// </summary>
        public ReadOnlyReactiveProperty<bool> IsPaused => _isPaused;
        private ReactiveProperty<bool> _isPaused = new ReactiveProperty<bool>(false);

        private bool _isLevelEnd = false;
        
        private DisposableBag _bag;
        
        public LevelManager(InputService input, LevelLogic logic)
        {
            _inputService = input;
            _levelLogic = logic;
        }
        
        public void Initialize()
        {
            _inputService.Escape.Subscribe(_ =>
            {
                TogglePause();
            }).AddTo(ref _bag);
            
            _levelLogic.TempOver.Subscribe(_ =>
            {
                EndLevel();
            }).AddTo(ref _bag);
            
            _levelLogic.CoffeeOver.Subscribe(_ =>
            {
                EndLevel();
            }).AddTo(ref _bag);
            
            _levelLogic.LevelComplete.Subscribe(_ =>
            {
                EndLevel();
            }).AddTo(ref _bag);
        }
        
        private void TogglePause()
        {
            if (_isLevelEnd) return;

            if (_isPaused.Value) 
                ResumeGame();
            else
                PauseGame();
        }

        private void PauseGame()
        {
            _isPaused.Value = true;
            Time.timeScale = 0f;
        }
        
        private void ResumeGame()
        {
            _isPaused.Value = false;
            Time.timeScale = 1f;
        }
        
        public void TryResumeGame()
        {
            if (_isLevelEnd) return;
            
            if (_isPaused.Value) 
                ResumeGame();
        }

        /// <summary>
        /// The end flag is set before pausing, so later Escape presses or resume calls can no
        /// longer unpause.
        /// </summary>
        private void EndLevel()
        {
            _isLevelEnd = true;
            PauseGame();
        }

        public void Dispose()
        {
            Time.timeScale = 1f;
            _bag.Dispose();
        }
    }
}
