using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Practice countdown: 3, 2, 1 a second apart, then GO, which lets CarController2D drive.
/// </summary>
public class StartTimer : MonoBehaviour
{
    public static Text STimer;

    void Awake()
    {
        STimer = GetComponent<Text>();
    }

    IEnumerator Start()
    {
        for (int i = 3; i > 0; i--)
        {
            STimer.text = i.ToString();
            yield return new WaitForSeconds(1);
        }
        STimer.text = "GO";
    }
}
