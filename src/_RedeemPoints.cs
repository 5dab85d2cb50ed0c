/*
 * Spends gold on gadgets. Each purchase button checks gold_count in the shared DataLoader and then
 * starts two coroutines at once: _UpdateProfile.UpdateGold posts the reduced gold total, and a
 * gadget coroutine posts the new gadget quantities. Each accepted reply replaces readJson and
 * refreshes the counters through UpdateUI. BUYSESSIONS opens a purchase page for the user's hashed
 * id instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class _RedeemPoints : MonoBehaviour
{
    DataLoader dataLoader;

    [SerializeField] Text cash;
    [SerializeField] Text session;
    [SerializeField] Text spider;
    [SerializeField] Text magnet;
    [SerializeField] Text gas_fuel;

    private string url;
    _UpdateProfile updateProfile;

    void Awake()
    {
        // Both objects are found by name, so scene objects named UpdateProfile and DataLoader must
        // exist, and readJson must already be loaded when UpdateUI runs.
        updateProfile = GameObject.Find("UpdateProfile").GetComponent<_UpdateProfile>();
        url = "https://game-api.example/webservices/api/user/update/gadgets";
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
        UpdateUI();
    }
    /// <summary>
    /// Reads gadgets[0] and gadgets[1] by position, so the account data must hold at least two
    /// gadgets or this throws; session and gas_fuel both show gas_count.
    /// </summary>
    void UpdateUI()
    {
        cash.text = dataLoader.readJson.Result.gold_count.ToString();
        session.text = dataLoader.readJson.Result.gas_count.ToString();
        spider.text = dataLoader.readJson.Result.gadgets[0].quantity.ToString();
        magnet.text = dataLoader.readJson.Result.gadgets[1].quantity.ToString();
        gas_fuel.text = dataLoader.readJson.Result.gas_count.ToString();
    }

    public void REDEEMALL()
    {
        // Buying both gadgets costs 600, twice the single price of 300. With a gold_count of 650
        // the check passes and UpdateGold sends 50.
        if (dataLoader.readJson.Result.gold_count >= 600)
        {
            StartCoroutine(updateProfile.UpdateGold(dataLoader.readJson.Result.id, 600, dataLoader));
            // Both coroutines run concurrently and each replaces readJson with its own reply, so
            // whichever finishes last decides what the counters show.
            StartCoroutine(PointsRedeem(url, dataLoader));
        }
        else
        {
            print("Not Enough Coins");
        }
    }

    public void GADGET1()
    {
        if (dataLoader.readJson.Result.gold_count >= 300)
        {
            StartCoroutine(updateProfile.UpdateGold(dataLoader.readJson.Result.id, 300, dataLoader));
            StartCoroutine(Gadget1(url, dataLoader));
        }
        else
        {
            print("Not Enough Coins");
        }
    }

    public void GADGET2()
    {
        if (dataLoader.readJson.Result.gold_count >= 300)
        {
            StartCoroutine(updateProfile.UpdateGold(dataLoader.readJson.Result.id, 300, dataLoader));
            StartCoroutine(Gadget2(url, dataLoader));
        }
        else
        {
            print("Not Enough Coins");
        }
    }



    IEnumerator PointsRedeem(string url, DataLoader _dataloader)
    {
        WWWForm form = new WWWForm();

        // Request values are read from the cached dataLoader field; the _dataloader argument only
        // receives the reply.
        form.AddField("user_id", dataLoader.readJson.Result.id);

        // Ids and quantities go as comma-separated lists in matching order, and each quantity is
        // the new total rather than the amount added. For example, ids 4 and 7 with quantities 2
        // and 0 send gadget_ids 4,7 and quantities 3,1.
        string gadget_ids = dataLoader.readJson.Result.gadgets[0].gadget_id + "," + dataLoader.readJson.Result.gadgets[1].gadget_id;
        int gadget1 = dataLoader.readJson.Result.gadgets[0].quantity;
        int gadget2 = dataLoader.readJson.Result.gadgets[1].quantity;
        gadget1 += 1;
        gadget2 += 1;
        string quantities = gadget1 + "," + gadget2;

        form.AddField("gadget_ids", gadget_ids);

        form.AddField("quantities", quantities);


        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form))
        {
            www.SetRequestHeader("Accept", "/");
            www.SetRequestHeader("User-Agent", "runscope/0.1");
            yield return www.SendWebRequest();

            // A network error is only logged, and the reachability check below still runs.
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

                // Any reply with a status code and no HTTP error replaces readJson, even if its
                // Response field reports Error.
                if (www.responseCode > 0 && !www.isHttpError)
                {
                    _dataloader.readJson = JsonUtility.FromJson<DataLoader.ReadJson>(www.downloadHandler.text);
                    UpdateUI();
                }
            }
        }

    }

    IEnumerator Gadget1(string url, DataLoader _dataloader)
    {
        WWWForm form = new WWWForm();

        form.AddField("user_id", dataLoader.readJson.Result.id);

        // Only the first gadget entry is sent, with its quantity plus one; a quantity of 2 sends
        // 3.
        string gadget_ids = dataLoader.readJson.Result.gadgets[0].gadget_id.ToString();
        int gadget1 = dataLoader.readJson.Result.gadgets[0].quantity;
        gadget1 += 1;

        string quantities = gadget1.ToString();

        form.AddField("gadget_ids", gadget_ids);

        form.AddField("quantities", quantities);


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
                    UpdateUI();
                }
            }
        }

    }

    IEnumerator Gadget2(string url, DataLoader _dataloader)
    {
        WWWForm form = new WWWForm();

        form.AddField("user_id", dataLoader.readJson.Result.id);

        // The same as Gadget1, but for the second gadget entry.
        string gadget_ids = dataLoader.readJson.Result.gadgets[1].gadget_id.ToString();
        int gadget2 = dataLoader.readJson.Result.gadgets[1].quantity;
        gadget2 += 1;

        string quantities = gadget2.ToString();
        form.AddField("gadget_ids", gadget_ids);

        form.AddField("quantities", quantities);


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
                    UpdateUI();
                }
            }
        }

    }
    public void BUYSESSIONS()
    {
        // Hands the page to the system browser; nothing comes back to the game from it.
        Application.OpenURL("https://game-api.example/payment/purchase.php?user=" + dataLoader.readJson.Result.hashed_id);
    }

}
