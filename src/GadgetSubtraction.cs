using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Spends one snatcher (index 0) or magnet (index 1) and sends the new quantity to the service.
/// </summary>
public class GadgetSubtraction : MonoBehaviour
{
    DataLoader dataLoader;
    private string url;

    void Awake()
    {
        url = "https://game-api.example/webservices/api/user/update/gadgets";
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
    }

    public void GADGET1()
    {
        StartCoroutine(Subtract(0));
    }

    public void GADGET2()
    {
        StartCoroutine(Subtract(1));
    }

    IEnumerator Subtract(int index)
    {
        DataLoader.Gadget gadget = dataLoader.readJson.Result.gadgets[index];
        gadget.quantity -= 1;

        WWWForm form = new WWWForm();
        form.AddField("user_id", dataLoader.readJson.Result.id);
        form.AddField("gadget_ids", gadget.gadget_id);
        form.AddField("quantities", gadget.quantity);

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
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
                Debug.Log(www.downloadHandler.text);
            }
        }
    }
}
