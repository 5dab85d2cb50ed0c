/*
 * Binds two sliders to the Sound and Sensitivity entries in PlayerPrefs. Awake loads the stored
 * values into the sliders, Update writes Sound back every frame, and both values are written when
 * a scene unloads. The unload handler then unsubscribes itself, so it runs once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveSettings : MonoBehaviour
{
    [SerializeField]
    private Slider _Sound;

    [SerializeField]
    private Slider _Sensitivity;

    void Awake()
    {
        _LoadSettings();
        SceneManager.sceneUnloaded += _SaveSettings;
    }

    void Update()
    {
        PlayerPrefs.SetFloat("Sound", _Sound.value);
    }

    void _SaveSettings<Scene>(Scene scene)
    {
        PlayerPrefs.SetFloat("Sound", _Sound.value);
        PlayerPrefs.SetFloat("Sensitivity", _Sensitivity.value);
        SceneManager.sceneUnloaded -= _SaveSettings;
    }

    void _LoadSettings()
    {
        _Sound.value = PlayerPrefs.GetFloat("Sound");
        _Sensitivity.value = PlayerPrefs.GetFloat("Sensitivity");
    }
}
