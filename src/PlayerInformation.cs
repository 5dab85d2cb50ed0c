/*
 * Builds one player's entry in a room list. Each entry's Start broadcasts the Information RPC, so
 * every client moves that entry under RoomLayoutRoot. Only the owning client fills the texts and
 * flag, from its own loaded profile, and Start then runs AIManager's Go coroutine on this
 * component. Awake looks up four scene objects by exact name, so each of them must exist when an
 * entry spawns.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInformation : MonoBehaviour
{
   private RectTransform _roomLayoutGroup;

    private PhotonView photonView;

    [SerializeField] Text RankText;
    [SerializeField] Text PlayerName;
    [SerializeField] Text PlayerPoints;
    [SerializeField] Text PlayerId;
    [SerializeField] Image FlagCountry;
    [SerializeField] Text CountryCode;
    private DataLoader dataLoader;
    private _CountryList countryList;
    private AIManager aIManager;
  
    void Awake()
    {
        aIManager = GameObject.Find("AI Car Holder (1)").GetComponent<AIManager>();
        countryList = GameObject.Find("CountryList").GetComponent<_CountryList>();
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
        _roomLayoutGroup = GameObject.Find("RoomLayoutRoot").GetComponent<RectTransform>();
        photonView = GetComponent<PhotonView>();
    }

    private void Start()
    {
        photonView.RPC("Information", PhotonTargets.All);
        if (photonView.isMine)
        {
            FindCountryFlag();
            PlayerName.text = dataLoader.readJson.Result.username;
            PlayerPoints.text = dataLoader.readJson.Result.gold_count.ToString()+" pts";
            PlayerId.text = dataLoader.readJson.Result.id.ToString();
            CountryCode.text = dataLoader.readJson.Result.location_country;
            RankText.text = dataLoader.GetComponent<RankSyetem>().Current_Rank().ToString();
        }
        StartCoroutine(aIManager.Go());


    }
    [PunRPC]
    void Information()
    {
        // Passing false keeps the entry's local layout values rather than its world position, so
        // it fits the layout group.
        transform.SetParent(_roomLayoutGroup, false);
    }

    void FindCountryFlag()
    {
         string country = dataLoader.readJson.Result.location_country;
        
        // The first sprite whose name equals the country string wins; with no match, the flag
        // keeps its current sprite.
        for (int i= 0; i < countryList.flagTexture.Count;i++)
        {
            if (countryList.flagTexture[i].name == country)
            {
                FlagCountry.sprite = countryList.flagTexture[i];
                break;
            }
        }
    }

}
