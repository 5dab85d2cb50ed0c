/*
 * Handles sign-in. LOGIN requires both fields, then UserSignIn posts the username and password.
 * When the server returns a status code and no HTTP error, the reply becomes the shared
 * DataLoader's readJson and On_Login checks its Response. On success it registers the device token
 * with the returned user id, starts ButtonEvents.LoadAsync, stores the password and saves the
 * account data through GameSaveAndLoadManager. The static RELOGIN repeats the request without
 * touching the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class _Login : MonoBehaviour
{

    [SerializeField]
    private Text username;

    [SerializeField]
    private Text password;

    /// <summary>
    /// The password that is sent and stored comes from this InputField's text; the password Text is
    /// only checked for emptiness and recoloured.
    /// </summary>
    [SerializeField]
    private InputField _password;

    [SerializeField]
    private GameObject Loading;

    [SerializeField]
    private Text status;
    

    DataLoader dataLoader;

    /// <summary>
    /// Cleared only on success, after which Update resumes colouring the status green.
    /// </summary>
    bool showingAttempt;


    void Awake()
    {
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
        TouchScreenKeyboard.hideInput = true;
    }


    /// <summary>
    /// Sets only the status colour and visibility; the text itself is written by the sign-in steps.
    /// </summary>
    void Update()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            status.enabled = true;
            status.color = Color.red;
        }
        else if (showingAttempt == false)
        {
            status.enabled = true;
            status.color = Color.green;
        }
    }

    public void LOGIN()
    {
        showingAttempt = true;

        if ((string.IsNullOrEmpty(username.text) || string.IsNullOrEmpty(password.text)))
        {
            CameraShake.isTrue = true;

            status.enabled = true;
            status.text = "You must enter the required field.";
            status.color = Color.red;
            return;
        }
        else
        {
            string url = "https://game-api.example/webservices/api/login";

            // Starts the request and returns at once; the outcome arrives on a later frame through
            // UserSignIn.
            StartCoroutine(UserSignIn(url, username.text, _password.text, dataLoader));

            status.enabled = true;
            status.color = Color.green;
        }
    }

    IEnumerator UserSignIn(string url, string name, string password, DataLoader _dataloader)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", name);
        form.AddField("password", password);

        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form))
        {
            www.SetRequestHeader("Accept", "/");
            www.SetRequestHeader("User-Agent", "runscope/0.1");
            yield return www.SendWebRequest();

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

                if (www.responseCode > 0 && !www.isHttpError)
                {
                    _dataloader.readJson = JsonUtility.FromJson<DataLoader.ReadJson>(www.downloadHandler.text);
                    On_Login(_dataloader);

                }
            }
        }
    }

    void On_Login(DataLoader _dataloader)
    {
        if (_dataloader.readJson.Response != "Error")
        {
            username.color = Color.green;
            password.color = Color.green;
            print("Log In Successful");
            // Uses the user id from the reply just parsed, so the token is registered for the
            // account that signed in.
            StartCoroutine(DeviceToken._DeviceToken(_dataloader.readJson.Result.id));
            StartCoroutine(ButtonEvents.LoadAsync(3, Loading, 1f));
            status.text = "SUCCESS..";
            status.color = Color.green;
            PlayerPrefs.SetString("UserPassword", _password.text);
            // SAVEDATA serializes the DataLoader cached by GameSaveAndLoadManager, not the
            // _dataloader argument, so both must be the same object for this reply to be saved.
            GameSaveAndLoadManager.SAVEDATA();
            showingAttempt = false;
        }
        else
        {
            username.color = Color.red;
            password.color = Color.red;
            print("Log In Failed Try Again");
            CameraShake.isTrue = true;
            status.text = "ERROR..";
            status.color = Color.red;
        }
    }

    //Re login to get the updated info if the account is edited on the website
    public static IEnumerator RELOGIN(string name, string password, DataLoader _dataloader, bool isTrue = false)
    {
        string url = "https://game-api.example/webservices/api/login";

        // Sends the same form as UserSignIn but writes no UI and saves nothing to PlayerPrefs.
        // readJson is replaced only when a status code came back without an HTTP error.
        WWWForm form = new WWWForm();
        form.AddField("username", name);
        form.AddField("password", password);

        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form))
        {
            www.SetRequestHeader("Accept", "/");
            www.SetRequestHeader("User-Agent", "runscope/0.1");
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log(www.error);
                
            }

            else
            {
                Debug.Log(www.responseCode.ToString());
                Debug.Log(www.downloadHandler.text);

                if (www.responseCode > 0 && !www.isHttpError)
                {
                    _dataloader.readJson = JsonUtility.FromJson<DataLoader.ReadJson>(www.downloadHandler.text);
                }
            }
        }
    }

}
