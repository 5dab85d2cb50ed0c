/*
 * Connects to Photon, joins or creates a room and spawns the local player. On joining the lobby it
 * tries a random room, and if that fails it creates one for up to 20 players. On joining a room it
 * spawns a car at the spawn point matching the player count. A connection failure shows the
 * ConnectionFail object, and a disconnect loads scene 3.
 */
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class _NetworkManager : Photon.MonoBehaviour
{
    RoomOptions options;
    [SerializeField] private Text status;
    [SerializeField] private Transform[] spawnPoints;
    DataLoader dataLoader;
    [SerializeField] GameObject ConnectionFail;
    void Awake()
    {
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
    }
    void Start()
    {
        Connect();
        options = new RoomOptions();


    }


    void Connect()
    {
        PhotonNetwork.ConnectUsingSettings("1.0");
        PhotonNetwork.sendRate = 60;
        PhotonNetwork.sendRateOnSerialize = 30;
    }

    void OnGUI()
    {
        status.text = PhotonNetwork.connectionStateDetailed.ToString();

        // OnGUI can run several times per frame, so the status text and this check are refreshed
        // often.
        if (status.text == "PeerCreated")
        {
            ConnectionFail.SetActive(true);
        }
    }

    void OnJoinedLobby()
    {
        print("Connected to Lobby");
        PhotonNetwork.JoinRandomRoom();
    }

    void OnConnectedToMaster()
    {
        print("Connected to Master");
        PhotonNetwork.automaticallySyncScene = false;

    }

    void OnPhotonRandomJoinFailed()
    {
        print("Failed");
        options.MaxPlayers = 20;
        // The room name is a prefix plus a random float, for example ObteLin4821.77.
        // JoinOrCreateRoom joins the room instead if that name already exists.
        PhotonNetwork.JoinOrCreateRoom("ObteLin" + Random.Range(0.532f, 9999.532f), options, null);
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        print(PhotonNetwork.room.PlayerCount);
        print("OnPhotonPlayerConnected");
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        print("A Player Left the room");
    }

    void OnJoinedRoom()
    {
        print("Joined Room");
        SpawnPlayer();
    }

    void OnConnectionFail(DisconnectCause cause)
    {
        ConnectionFail.SetActive(true);
        print(cause);
    }

    void OnDisconnected()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
    }

    void SpawnPlayer()
    {
        // After joining, the count includes this player, so the first player gets spawnPoints[0]
        // and the fifth gets spawnPoints[4]. A count larger than the array length throws.
        PhotonNetwork.Instantiate("Player Car Online", spawnPoints[PhotonNetwork.room.PlayerCount - 1].position, Quaternion.identity, 0);

        PhotonNetwork.Instantiate("PlayerInformation", Vector3.zero, Quaternion.identity, 0);
    }


}
