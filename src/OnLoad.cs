/*
 * Keeps an audio source across scenes and, each frame, sets its volume to the saved Sound value
 * plus 0.5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class OnLoad : MonoBehaviour
{
    AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        source.volume = PlayerPrefs.GetFloat("Sound") + 0.5f;
    }
}
