/*
 * Fills the profile labels once, in Start, from DataLoader's loaded result: name, gold, points,
 * the gas count in the session label, the gadgets[0] and gadgets[1] quantities, and the rank from
 * the RankSyetem component on the DataLoader object. Awake finds DataLoader first so Start can
 * read it, and the labels are not refreshed afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDetails : MonoBehaviour
{
    private DataLoader dataLoader;
    [SerializeField] Text UserName;
    [SerializeField] Text GoldCount;
    [SerializeField] Text PointsCount;
    [SerializeField] Text SessionCount;
    [SerializeField] Text SnatcherCount;
    [SerializeField] Text MagnetCount;
    [SerializeField] Text Rank;
    private void Awake()
    {
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();

    }
    void Start()
    {
        UserName.text = dataLoader.readJson.Result.username;
        GoldCount.text = dataLoader.readJson.Result.gold_count.ToString();
        SessionCount.text = dataLoader.readJson.Result.gas_count.ToString();
        PointsCount.text = dataLoader.readJson.Result.points_count.ToString();
        SnatcherCount.text = dataLoader.readJson.Result.gadgets[0].quantity.ToString();
        MagnetCount.text = dataLoader.readJson.Result.gadgets[1].quantity.ToString();
        Rank.text = dataLoader.GetComponent<RankSyetem>().Current_Rank().ToString();
    }
}
