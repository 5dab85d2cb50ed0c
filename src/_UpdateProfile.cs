/*
 * Posts profile changes to the server and, on an accepted reply, stores it and changes scene.
 * UpdateGold sends only a new gold total, while ProfileUpdate sends a full set of counters. Both
 * replace the passed DataLoader's readJson and hand it to On_ProfileUpdate, which copies it into
 * the cached DataLoader, disconnects from Photon and loads scene 3 or 14. The object survives
 * scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class _UpdateProfile : MonoBehaviour
{
    DataLoader dataLoader;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
    }

    public IEnumerator UpdateGold(int user_id, int cost, DataLoader _dataloader)
    {

        string url = "https://game-api.example/webservices/api/user/update/profile";

        WWWForm form = new WWWForm();
        form.AddField("user_id", user_id);
        // The new total is computed from the cached DataLoader at request time: 650 gold and a
        // cost of 300 sends 350. No balance check is made here; _RedeemPoints checks before
        // calling.
        form.AddField("gold_count", dataLoader.readJson.Result.gold_count - cost);


        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form))
        {
            www.SetRequestHeader("Accept", "/");
            www.SetRequestHeader("User-Agent", "runscope/0.1");
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log(www.error);
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                CameraShake.isTrue = true;
            }

            else
            {
                Debug.Log(www.responseCode.ToString());
                Debug.Log(www.downloadHandler.text);

                if (www.responseCode > 0 && !www.isHttpError)
                {
                    _dataloader.readJson = JsonUtility.FromJson<DataLoader.ReadJson>(www.downloadHandler.text);

                    // A gold update passes scene 3, so an accepted purchase also leaves the
                    // current screen when Response is not Error.
                    On_ProfileUpdate(_dataloader, 3);


                }
            }

        }
    }

    public IEnumerator ProfileUpdate(int user_id, int gold_count, int gas_count, int points_count, int games_count, int win_count, int gold_collected, DataLoader _dataloader, GameObject Obj)
    {

        string url = "https://game-api.example/webservices/api/user/update/profile";

        WWWForm form = new WWWForm();
        form.AddField("user_id", user_id);
        form.AddField("gold_count", gold_count);
        form.AddField("gas_count", gas_count);
        form.AddField("points_count", points_count);
        form.AddField("games_count", games_count);
        form.AddField("win_count", win_count);
        form.AddField("gold_collected", gold_collected);


        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form))
        {
            www.SetRequestHeader("Accept", "/");
            www.SetRequestHeader("User-Agent", "runscope/0.1");
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log(www.error);
                // Obj is hidden only on a network error, not on an HTTP error or an unreachable
                // device.
                Obj.SetActive(false);
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                CameraShake.isTrue = true;
            }

            else
            {
                Debug.Log(www.responseCode.ToString());
                Debug.Log(www.downloadHandler.text);

                if (www.responseCode > 0 && !www.isHttpError)
                {
                    _dataloader.readJson = JsonUtility.FromJson<DataLoader.ReadJson>(www.downloadHandler.text);

                    // A full profile update passes scene 14 instead.
                    On_ProfileUpdate(_dataloader, 14);


                }
            }

        }
    }

    void On_ProfileUpdate(DataLoader _dataloader, int sceneIndex = 3)
    {
        if (_dataloader.readJson.Response != "Error")
        {

            print("Updated");
            // Copies the reply into the DataLoader found in Awake, so that object ends up with it
            // even when the caller passed a different one.
            dataLoader.readJson = _dataloader.readJson;
            // The Photon connection is closed before the scene load starts.
            PhotonNetwork.Disconnect();
            StartCoroutine(ButtonEvents.LoadAsyncScene(sceneIndex));
        }
        else
        {
            print("Can Not Update");
        }
    }

}
