/*
 * Leaves the current scene for sceneIndex behind a loading screen, either on Escape while IsTrue
 * is set or from UI buttons. The disconnect variants start the same load and then disconnect from
 * Photon or leave the room. The load is asynchronous, so the Photon call runs before the scene
 * changes.
 */
using UnityEngine;

public class PhoneBackButton : MonoBehaviour
{
    [SerializeField] int sceneIndex;
    [SerializeField] GameObject LoadingScreen;
    [SerializeField] bool IsTrue = true;

    void Awake()
    {
        LoadingScreen.SetActive(false);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && IsTrue)
        {
            StartCoroutine(ButtonEvents.LoadAsync(sceneIndex, LoadingScreen, 0f));
        }
    }

    public void BackScreen()
    {
        StartCoroutine(ButtonEvents.LoadAsync(sceneIndex, LoadingScreen, 0f));
    }

    public void NetworkDisconnect()
    {
        StartCoroutine(ButtonEvents.LoadAsync(sceneIndex, LoadingScreen, 0f));
        PhotonNetwork.Disconnect();
    }

    public void GameNetworkDisconnect()
    {
        StartCoroutine(ButtonEvents.LoadAsync(sceneIndex, LoadingScreen, 0f));
        PhotonNetwork.LeaveRoom(true);
    }
}
