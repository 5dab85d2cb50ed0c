/*
 * Provides the country list and the flag sprites. Awake loads every sprite in the
 * CountriesNamedFlags resources folder into flagTexture and keeps the object across scenes. Start
 * uses the list cached under the PlayerPrefs key CountryName when one exists. Otherwise it
 * downloads the list, parses it into readJson and caches it, so later launches skip the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class _CountryList : MonoBehaviour
{
    public ReadJson readJson;
    public List<Sprite> flagTexture;

    void Awake()
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>("CountriesNamedFlags");

        for (int i = 0; i < sprites.Length; i++)
        {
            flagTexture.Add(sprites[i]);
        }

        DontDestroyOnLoad(this);
    }

    IEnumerator Start()
    {
        string countryNames = PlayerPrefs.GetString("CountryName");

        // An empty or missing cache triggers the download. A failed request caches nothing and
        // leaves readJson as it was, so the next launch tries again.
        if (string.IsNullOrEmpty(countryNames))
        {
            using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get("http://game-api.example/webservices/api/countriesget"))
            {
                www.SetRequestHeader("Accept", "/");
                www.SetRequestHeader("User-Agent", "runscope/0.1");
                yield return www.SendWebRequest();

                if (www.isNetworkError || www.isHttpError)
                {

                    Debug.Log(www.error);
                }
                else
                {

                    Debug.Log(www.responseCode.ToString());

                    Debug.Log(www.downloadHandler.text);

                    readJson = JsonUtility.FromJson<ReadJson>(www.downloadHandler.text);

                    // Stores ToJson of the parsed object rather than the raw reply, so only the
                    // fields these classes declare are kept.
                    PlayerPrefs.SetString("CountryName", JsonUtility.ToJson(readJson));
                    PlayerPrefs.Save();

                }
            }
        }
        else
        {
            readJson = JsonUtility.FromJson<ReadJson>(countryNames);
        }
    }

    [System.Serializable]
    public class Result
    {
        public string countrycode;
        public string countryname;

        public string code;
        public string flag;
    }

    [System.Serializable]
    public class ReadJson
    {
        public string Message;
        public string Response;

        public List<Result> Result;
    }
}
