/*
 * Thin wrapper over SceneManager that loads a scene by name, or the scene named "MenuScene".
 * Initialize and Dispose are empty.
 */
using System;
using UnityEngine.SceneManagement;
using Zenject;

public class SceneLevelManager : IInitializable, IDisposable
{
    public void Initialize()
    {
        
    }

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("MenuScene");
    }

    public void Dispose()
    {
        
    }
}
