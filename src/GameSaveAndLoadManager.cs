/*
 * Saves and restores the DataLoader's readJson as one JSON string under the PlayerPrefs key
 * GameData. Awake caches the DataLoader on the same object in a static field, and SAVEDATA and
 * CHECKLOGININFO both use that field, so they must run after this Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSaveAndLoadManager : MonoBehaviour
{

    static DataLoader dataLoader;

    void Awake()
    {
        dataLoader = GetComponent<DataLoader>();
    }

    public static void SAVEDATA()
    {
        PlayerPrefs.SetString("GameData", JsonUtility.ToJson(dataLoader.readJson));
        PlayerPrefs.Save();
    }

    public static void LOADDATA(DataLoader _dataLoader)
    {
        string saveGame = PlayerPrefs.GetString("GameData");

        print("Save Game Data::" + saveGame);


        _dataLoader.readJson = JsonUtility.FromJson<DataLoader.ReadJson>(saveGame);
    }



    public static bool CHECKLOGININFO()
    {
        string saveGame = PlayerPrefs.GetString("GameData");

        // A missing key reads back as an empty string, which counts as no saved login, and
        // readJson is left untouched.
        if (string.IsNullOrEmpty(saveGame))
        {
            return false;
        }

        dataLoader.readJson = JsonUtility.FromJson<DataLoader.ReadJson>(saveGame);

        return true;

    }
}
