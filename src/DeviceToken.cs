/*
 * Registers this device with the game server for a user. Awake keeps the object across scenes and
 * stores the platform name and the device's unique identifier in static fields. The static
 * coroutine _DeviceToken then posts those fields with the user id. It must run after some
 * DeviceToken has woken, or empty strings are sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DeviceToken : MonoBehaviour
{

    static string device_type = string.Empty;
    static string device_token = string.Empty;

    void Awake()
    {
        DontDestroyOnLoad(this);

        device_type = Application.platform.ToString();
        device_token = SystemInfo.deviceUniqueIdentifier;


    }

    public static IEnumerator _DeviceToken(int user_id)
    {
        string url = "https://game-api.example/webservices/api/user/update/token";
        WWWForm form = new WWWForm();

        form.AddField("user_id", user_id);
        form.AddField("device_type", device_type);
        form.AddField("device_token", device_token);

        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form))
        {
            www.SetRequestHeader("Accept", "/");
            www.SetRequestHeader("User-Agent", "runscope/0.1");
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log(www.error);
            }

            // A network error is only logged; whenever the device reports it can reach the
            // internet, the reply code and text are logged below as well.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                print("UNABLE TO CONNECET TO THE INTERNET");
            }

            else
            {
                Debug.Log(www.responseCode.ToString());
                Debug.Log(www.downloadHandler.text);
            }
        }

    }

}
