using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the lobby: once its wait is over, IsTrue lets every car turn on its camera and HUD.
/// </summary>
public class AIManager : MonoBehaviour
{
    public static bool IsTrue;
    [SerializeField] float lobbyTime = 5f;

    void Awake()
    {
        // A new match scene waits for its own lobby.
        IsTrue = false;
    }

    public IEnumerator Go()
    {
        yield return new WaitForSeconds(lobbyTime);
        IsTrue = true;
    }
}
