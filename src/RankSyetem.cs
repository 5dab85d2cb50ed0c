using UnityEngine;

/// <summary>
/// The player's rank from the loaded points: 1 plus each ascending threshold reached.
/// </summary>
public class RankSyetem : MonoBehaviour
{
    [SerializeField] int[] thresholds;

    public int Current_Rank()
    {
        int points = GetComponent<DataLoader>().readJson.Result.points_count;
        int rank = 1;
        for (int i = 0; i < thresholds.Length && points >= thresholds[i]; i++)
        {
            rank++;
        }
        return rank;
    }
}
