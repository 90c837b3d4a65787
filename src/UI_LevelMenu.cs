/*
 * Shows the pause menu object while LevelManager's IsPaused is true and hides it otherwise. Its
 * buttons resume through LevelManager or load the menu scene through SceneLevelManager.
 */
using Coffee;
using R3;
using UnityEngine;
using Zenject;

public class UI_LevelMenu : MonoBehaviour
{
    [Inject] LevelManager _levelManager;
    [Inject] SceneLevelManager _sceneLevelManager;

    [SerializeField] GameObject _menuObj;
    DisposableBag _bag;

    private void Start()
    {
        _levelManager.IsPaused
            .Subscribe(v => ToggleMenu(v))
            .AddTo(ref _bag);
    }

    private void ToggleMenu(bool isPaused)
    {
        _menuObj.SetActive(isPaused);
    }

    public void ResumeGame()
    {
        _levelManager.TryResumeGame();
    }

    public void ExitToMenu()
    {
        _sceneLevelManager.LoadMenu();
    }
}
