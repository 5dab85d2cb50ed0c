/*
 * Loads scenes behind a loading screen for UI buttons, through ButtonEvents.LoadAsync. With
 * onStart set, Start loads Scene_no by itself after time seconds. The button methods show the
 * screen at once, so it covers any delay. LoadScenePlay picks scene 8 when the loaded profile's
 * gas_count is above zero and scene 14 otherwise, and the component can also open URLs and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class _SceneManager : MonoBehaviour
{
    [SerializeField] GameObject LoadingScreen;
    [SerializeField] int Scene_no;
    [SerializeField] float time;
    [SerializeField] bool onStart;
    private void Awake()
    {
        LoadingScreen.SetActive(false);
    }
    void Start()
    {
        if(onStart)
            StartCoroutine(ButtonEvents.LoadAsync(Scene_no, LoadingScreen, time));

    }

    public void LoadScene()
    {
        LoadingScreen.SetActive(true);
        StartCoroutine(ButtonEvents.LoadAsync(Scene_no, LoadingScreen, time));
    }

    public void LoadSceneOnButton(int sceneIndex)
    {
        LoadingScreen.SetActive(true);
        StartCoroutine(ButtonEvents.LoadAsync(sceneIndex, LoadingScreen, 0));
    }

    public void LoadScenePlay()
    {
        DataLoader dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
        if (dataLoader.readJson.Result.gas_count > 0)
        {
            LoadingScreen.SetActive(true);
            StartCoroutine(ButtonEvents.LoadAsync(8, LoadingScreen, 0));
        }
        else
        {
            LoadingScreen.SetActive(true);
            StartCoroutine(ButtonEvents.LoadAsync(14, LoadingScreen, 0));
        }
    }
    public void Open_Url(string url)
    {
        Application.OpenURL(url);
    }
    public void QUIT()
    {
        Application.Quit();
    }
   
}
