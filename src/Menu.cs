/*
 * Main menu behaviour that starts the game scene, quits, and routes the volume slider. Volume goes
 * to the AudioManagerMenu singleton, or, when that is absent, straight to AudioListener and saved
 * in PlayerPrefs. Start sets the slider range to 0 to 1 and its initial value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    [SerializeField] private string startSceneName = "GameScene";
    [SerializeField] private Slider volumeSlider;

    private void Start()
    {
        if (volumeSlider == null) return;

        volumeSlider.minValue = 0f;
        volumeSlider.maxValue = 1f;

        // The saved value defaults to 1 when no key exists.
        float v = AudioManagerMenu.Instance != null
            ? AudioManagerMenu.Instance.Volume
            : PlayerPrefs.GetFloat("master_volume", 1f);

        volumeSlider.value = v;
        volumeSlider.interactable = true;
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so the value set in Start can call OnVolumeSlider once.
        if (volumeSlider != null)
            volumeSlider.onValueChanged.AddListener(OnVolumeSlider);
    }

    private void OnDisable()
    {
        if (volumeSlider != null)
            volumeSlider.onValueChanged.RemoveListener(OnVolumeSlider);
    }

    public void StartGame()
    {
        if (string.IsNullOrEmpty(startSceneName))
        {
            Debug.LogError("Нет сцены");
            return;
        }

        if (AudioManagerMenu.Instance != null)
            AudioManagerMenu.Instance.StopMusic();

        SceneManager.LoadScene(startSceneName);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void OnVolumeSlider(float value)
    {
        if (AudioManagerMenu.Instance != null)
        {
            AudioManagerMenu.Instance.SetVolume(value);
            return;
        }

        // Clamp01 keeps the saved volume within 0 to 1.
        AudioListener.volume = Mathf.Clamp01(value);
        PlayerPrefs.SetFloat("master_volume", AudioListener.volume);
    }
}
