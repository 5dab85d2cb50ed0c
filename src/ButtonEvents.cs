/*
 * Loads scenes asynchronously for UI buttons and other scripts, and toggles an animated ranks
 * panel. LoadAsync is static, so other components start it on themselves with their own loading
 * screen object, while LoadAsyncScene loads with no screen at all. Awake hides this component's
 * loading screen, so it only appears once LoadAsync switches it on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//BUTTON EVENTS
public class ButtonEvents : MonoBehaviour
{
    public GameObject LoadingScreen;
    public GameObject SettingsPannel;
    public GameObject Ranks;
    bool ranksClosed = false;
    static Animator settings_anim;
    private void Awake()
    {
        LoadingScreen.SetActive(false);
        settings_anim = SettingsPannel.GetComponent<Animator>();
    }
    
    public void SCENE_LOADER(int scene_no)
    {
        StartCoroutine(LoadAsyncScene(scene_no));
    }
    public void RoomDisconnect(int scene_no)
    {
        StartCoroutine(LoadAsyncScene(scene_no));
    }
    public void QUIT()
    {
        Application.Quit();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Pressing R starts loading scene index 7 at once, with no delay, behind this
            // component's loading screen.
            StartCoroutine(LoadAsync(7, LoadingScreen, 0));
            print("R PRESSED");
        }
    }
    public static IEnumerator LoadAsyncScene(int scene_no)
    {

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene_no);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
    public static IEnumerator LoadAsync(int scene_no, GameObject loadingscreen, float time)
    {
        yield return new WaitForSeconds(time);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene_no);
        loadingscreen.SetActive(true);
        while (!asyncLoad.isDone)
        {
            // Unity reports load progress only up to 0.9 until the scene activates, so dividing by
            // .9 spans the whole slider: a progress of 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(asyncLoad.progress / .9f);
            loadingscreen.GetComponentInChildren<Slider>().value = progress;
            yield return null;
        }
    }

    public void SHOWPANEL()
    {
        // Each call flips the panel, so the first call sends close=true and the next sends false.
        ranksClosed = !ranksClosed;
        Animator anim = Ranks.GetComponent<Animator>();
        anim.SetBool("close", ranksClosed);

    }

    public void LOADLEVEL(int sceneIndex)
    {
        StartCoroutine(LoadAsync(sceneIndex, LoadingScreen, 0f));
        // Time.timeScale is global and survives scene loads, so it is reset to 1 here in case this
        // scene left it at another value such as 0.
        Time.timeScale = 1;
    }
}
