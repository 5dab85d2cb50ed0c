/*
 * Drives a forgot-password screen. ForgotPassword checks the typed email and starts EmailPassword,
 * which posts it to the server. A reply that came back without an HTTP error replaces the shared
 * DataLoader's readJson, and On_EmailVerified then either moves on and saves through
 * GameSaveAndLoadManager or shows an error. Update rewrites the status line every frame, but stops
 * writing the connected message once an attempt begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class _ForgotPassword : MonoBehaviour
{
    [SerializeField]
    private Text email;

    [SerializeField]
    private GameObject Loading;

    [SerializeField]
    private Text status;
    

    DataLoader dataLoader;

    /// <summary>
    /// Set when an attempt starts and cleared only on success, so after a failure the error text
    /// stays instead of being replaced by the connected message.
    /// </summary>
    bool showingAttempt;


    void Awake()
    {
        // Finds the shared component by object name, so a DataLoader object must already exist in
        // the scene.
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
        TouchScreenKeyboard.hideInput = true;
    }


    void Update()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            status.enabled = true;
            status.color = Color.red;
            status.text = "UNABLE TO CONNECET..";
        }
        else if (showingAttempt == false)
        {
            status.enabled = true;
            status.color = Color.green;
            status.text = "CONNECETED..";
        }
    }

    public void ForgotPassword()
    {
        showingAttempt = true;

        // Empty text or text that fails _validEmail returns before any request is sent.
        if ((string.IsNullOrEmpty(email.text) || _validEmail == false))
        {
            CameraShake.isTrue = true;

            status.enabled = true;
            status.text = "You have entered an invalid email address, please check and enter again.";
            status.color = Color.red;
            return;
        }
        else
        {
            string url = "https://game-api.example/webservices/api/user/forgotpasword";

            StartCoroutine(EmailPassword(url, email.text, dataLoader));

            status.enabled = true;
            status.text = "VERIFIYING";
            status.color = Color.green;
        }
    }

    IEnumerator EmailPassword(string url, string _email, DataLoader _dataloader)
    {
        WWWForm form = new WWWForm();
        form.AddField("email", _email);

        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form))
        {
            www.SetRequestHeader("Accept", "/");
            www.SetRequestHeader("User-Agent", "runscope/0.1");
            yield return www.SendWebRequest();

            // On an error the message is shown, and the reachability check below still runs.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                status.text = www.error;
                CameraShake.isTrue = true;
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                status.enabled = true;
                status.color = Color.red;
                status.text = "UNABLE TO CONNECET TO THE INTERNET";
                CameraShake.isTrue = true;
            }
            else
            {
                Debug.Log(www.responseCode.ToString());
                Debug.Log(www.downloadHandler.text);

                // The reply is parsed only when a status code came back and it is not an HTTP
                // error; the server's Response field then decides the outcome.
                if (www.responseCode > 0 && !www.isHttpError)
                {
                    _dataloader.readJson = JsonUtility.FromJson<DataLoader.ReadJson>(www.downloadHandler.text);
                    On_EmailVerified(_dataloader);

                }
            }
        }
    }

    void On_EmailVerified(DataLoader _dataloader)
    {
        // Any Response other than the exact string Error counts as success.
        if (_dataloader.readJson.Response != "Error")
        {
            email.color = Color.green;
            print("Log In Successful");
            StartCoroutine(ButtonEvents.LoadAsync(5, Loading, 1f));
            status.text = "SUCCESS..";
            status.color = Color.green;
            GameSaveAndLoadManager.SAVEDATA();
            showingAttempt = false;
        }
        else
        {
            email.color = Color.red;
            print("Log In Failed Try Again");
            CameraShake.isTrue = true;
            status.text = "ERROR..";
            status.color = Color.red;
        }
    }

    bool _validEmail
    {
        get
        {
            if (email.text.IndexOf('@') > 0 && email.text.IndexOf('.') > 0)
            {
                return true;
            }
            return false;
        }
    }
}
