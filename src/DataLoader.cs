/*
 * Holds the player's account data, parsed from server JSON, in a component that other scripts look
 * up by the object name DataLoader. The nested serializable classes mirror the JSON shape so
 * JsonUtility can fill them. A ReadJson carries Message, Response and one Result, and that Result
 * carries the account counters and a list of Gadget entries. When isTrue is checked in the
 * Inspector, the object is kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DataLoader : MonoBehaviour
{

    [SerializeField] private bool isTrue;

    public ReadJson readJson;
    void Awake()
    {
        if (isTrue)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    [System.Serializable]
    public class ReadJson
    {
        public string Message = string.Empty;
        public string Response = string.Empty;
        public Result Result;

        /// <summary>
        /// Creates an empty Result up front, so reading readJson.Result.id before any reply is
        /// parsed gives zero instead of a null reference.
        /// </summary>
        public ReadJson()
        {
            Result = new Result();
        }
    }

    [System.Serializable]
    public class Gadget
    {
        public int id;
        public int gadget_id;
        public int user_id;
        public int quantity;
        public string created_at;
    }


    [System.Serializable]
    public class Result
    {
        public int id;
        public string hashed_id = string.Empty;
        public string full_name = string.Empty;
        public string username = string.Empty;
        public string email = string.Empty;
        public int status;
        public string device_type = string.Empty;
        public string device_token = string.Empty;
        public string mobile_no = string.Empty;
        public string social_media_id = string.Empty;
        public string social_media_platform = string.Empty;
        public Image profile_picture;
        public string location_country = string.Empty;
        public string country_code = string.Empty;
        public int notification_status;
        public int gold_count;
        public int gold_collected;
        public int gas_count;
        public int points_count;
        public int level_count;
        public int games_count;
        public int win_count;
        public string last_login = string.Empty;
        public string created_at = string.Empty;
        public string country = string.Empty;

        /// <summary>
        /// Other scripts read entries 0 and 1 by position, so a reply is expected to hold at least
        /// two gadgets.
        /// </summary>
        public List<Gadget> gadgets;
    }
}
