/*
 * Fills a player profile screen from loaded player data and opens or closes its support, redeem
 * and FAQ panels. Awake finds the scene objects named "DataLoader" and "CountryList", copies
 * fields of the loader's readJson.Result into the text labels, then picks a flag sprite. The
 * public methods toggle a panel's active state and, for the support and redeem panels, an
 * animator's "IsTrue" bool.
 */
using UnityEngine;
using UnityEngine.UI;
public class PointsRedeem : MonoBehaviour
{
    [SerializeField]Text Hash_Id;
    [SerializeField]Text Player_Name;
    [SerializeField]Text Points;
    [SerializeField]Text Level_Rank;
    [SerializeField]Text Next_Rank;
    [SerializeField]Text Rank;  
    [SerializeField]Text Rank_Text;
    [SerializeField]Text Country_Code;
    [SerializeField]Image Country_Flag;
    [SerializeField]Text Games_Won;
    [SerializeField]Text Win_Percentage;
    [SerializeField]Text Win_Streak;
    [SerializeField]Text Gold_Collected;
    [SerializeField]GameObject RedeemPanel;
    [SerializeField]GameObject SupportPanel;
    [SerializeField]GameObject ScrollPanel;

    private Animator AnimRedeem;
    private Animator AnimSupport;
    private DataLoader dataLoader;
    private _CountryList countryList;
    void Awake()
    {
        // Each animator is looked up once here, so the panels must already hold an Animator in
        // themselves or a child.
        AnimRedeem = RedeemPanel.GetComponentInChildren<Animator>();
        AnimSupport = SupportPanel.GetComponentInChildren<Animator>();
        // GameObject.Find matches by name, so renaming either scene object makes the following
        // GetComponent call throw.
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
        countryList = GameObject.Find("CountryList").GetComponent<_CountryList>();

        // readJson.Result is read directly in Awake, so the loader must already have filled it
        // when this object wakes.
        Hash_Id.text = dataLoader.readJson.Result.id.ToString();
        Player_Name.text = dataLoader.readJson.Result.username;
        Points.text = dataLoader.readJson.Result.gold_count.ToString();
        Country_Code.text = dataLoader.readJson.Result.location_country;
        Level_Rank.text = dataLoader.readJson.Result.points_count.ToString();
        Next_Rank.text = dataLoader.readJson.Result.points_count.ToString();
        // Current_Rank is called once per label; both rank labels get the same text.
        Rank.text = dataLoader.GetComponent<RankSyetem>().Current_Rank().ToString();
        Rank_Text.text = dataLoader.GetComponent<RankSyetem>().Current_Rank().ToString();
        Games_Won.text = dataLoader.readJson.Result.win_count.ToString() + " of " + dataLoader.readJson.Result.games_count.ToString();
        // Zero games gives 0 rather than dividing by zero. The float cast keeps the division from
        // truncating. For example, 3 wins of 4 games gives 75.
        float winPercentage = dataLoader.readJson.Result.games_count > 0 ? (float)dataLoader.readJson.Result.win_count / dataLoader.readJson.Result.games_count * 100f : 0f;
        Win_Percentage.text = winPercentage.ToString();
        Win_Streak.text = dataLoader.readJson.Result.win_count.ToString();
        Gold_Collected.text = dataLoader.readJson.Result.gold_collected.ToString();


        FindCountryFlag();

    }
    void FindCountryFlag()
    {
        // The match compares sprite names with this string exactly, case included.
        string country = dataLoader.readJson.Result.location_country;

        // The first sprite whose name exactly matches the country wins. With no match, the flag keeps
        // its current sprite.
        for (int i = 0; i < countryList.flagTexture.Count; i++)
        {
            if(countryList.flagTexture[i].name == country)
            {
                Country_Flag.sprite = countryList.flagTexture[i];
                break;
            }
        }
    }
    public void OPENSUPPORT()
    {
        SupportPanel.SetActive(true);
        AnimSupport.SetBool("IsTrue",true);
    }
    public void CLOSESUPPORT()
    {
        SupportPanel.SetActive(false);
        AnimSupport.SetBool("IsTrue",false);
    }
    /// <summary>
    /// The panel is activated first, then its animator's bool is set.
    /// </summary>
    public void OPENSESSION()
    {
        RedeemPanel.SetActive(true);
        AnimRedeem.SetBool("IsTrue",true);
    }
    /// <summary>
    /// Here the bool is cleared before the panel is hidden, the opposite order to CLOSESUPPORT.
    /// </summary>
    public void CLOSESESSION()
    {
        AnimRedeem.SetBool("IsTrue",false);
        RedeemPanel.SetActive(false);
    }
    /// <summary>
    /// The FAQ panel has no animator; only its active state changes.
    /// </summary>
    public void CLOSEFAQ()
    {
        ScrollPanel.SetActive(false);
    }
    public void OPENFAQ()
    {
        ScrollPanel.SetActive(true);
    }
}
