// Stand-in for Photon PUN classic: one local client and no cloud. Each step of connecting and
// joining answers on a later frame with the callback PUN would send to every active behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable
    {
    }
}

public enum ClientState
{
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Disconnected
}

public enum PhotonTargets
{
    All
}

public enum DisconnectCause
{
    DisconnectByServerTimeout
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonPlayer
{
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class Room
{
    public int PlayerCount;
}

public struct PhotonMessageInfo
{
}

public class PhotonStream
{
    readonly Queue<object> data;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = new Queue<object>(incomingData ?? new object[0]);
    }

    public bool isWriting { get; }
    public bool isReading => !isWriting;

    public void SendNext(object obj) => data.Enqueue(obj);
    public object ReceiveNext() => data.Dequeue();
    public object[] ToArray() => data.ToArray();
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public bool isMine;
    public int ownerId;

    /// <summary>With one client, every target is this client: the [PunRPC] method runs at once.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (UnityEngine.MonoBehaviour b in GetComponents())
        {
            if (b.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.IsDefined(typeof(PunRPC), false) == true)
            {
                UnityPlayer.Send(b, methodName, parameters);
            }
        }
    }

    internal UnityEngine.MonoBehaviour[] GetComponents() => gameObject.GetComponentsInChildren<UnityEngine.MonoBehaviour>().Where(b => b.gameObject == gameObject).ToArray();
}

public static class PhotonNetwork
{
    public const int ClientId = 1;
    static readonly Queue<Action> next = new Queue<Action>();
    static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

    public static ClientState connectionStateDetailed { get; private set; }
    public static Room room { get; private set; }
    public static int sendRate, sendRateOnSerialize;
    public static bool automaticallySyncScene;

    /// <summary>The start program registers how each prefab is built.</summary>
    public static void RegisterPrefab(string prefabName, Func<GameObject> build) => prefabs[prefabName] = build;

    public static bool ConnectUsingSettings(string gameVersion)
    {
        next.Clear();
        room = null;
        connectionStateDetailed = ClientState.ConnectingToMasterserver;
        Later(ClientState.ConnectedToMaster, "OnConnectedToMaster");
        Later(ClientState.JoinedLobby, "OnJoinedLobby");
        return true;
    }

    /// <summary>No other client ever opens a room, so a random join always fails.</summary>
    public static bool JoinRandomRoom()
    {
        Later(ClientState.JoinedLobby, "OnPhotonRandomJoinFailed");
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, object typedLobby)
    {
        connectionStateDetailed = ClientState.Joining;
        next.Enqueue(() => room = new Room { PlayerCount = 1 });
        Later(ClientState.Joined, "OnJoinedRoom");
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject go = null;
        UnityPlayer.Build(() =>
        {
            go = prefabs[prefabName]();
            go.transform.position = position;
            go.transform.rotation = rotation;
            foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>())
            {
                view.isMine = true;
                view.ownerId = ClientId;
            }
        });
        return go;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        room = null;
        connectionStateDetailed = ClientState.ConnectedToMaster;
        return true;
    }

    public static void Disconnect()
    {
        if (connectionStateDetailed != ClientState.PeerCreated && connectionStateDetailed != ClientState.Disconnected)
        {
            room = null;
            next.Clear();
            Later(ClientState.Disconnected, "OnDisconnected");
        }
    }

    static void Later(ClientState state, string callback)
    {
        next.Enqueue(() =>
        {
            connectionStateDetailed = state;
            foreach (UnityEngine.MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>().Where(b => b.enabled))
            {
                UnityPlayer.Send(b, callback);
            }
        });
    }

    /// <summary>Once a frame: the next answer, then each owned view writes its state (no other client reads it).</summary>
    internal static void Service()
    {
        if (next.Count > 0)
        {
            next.Dequeue()();
        }
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => room != null && v.isMine))
        {
            foreach (UnityEngine.MonoBehaviour b in view.GetComponents())
            {
                UnityPlayer.Send(b, "OnPhotonSerializeView", new PhotonStream(true, null), new PhotonMessageInfo());
            }
        }
    }

    internal static void Reset()
    {
        next.Clear();
        room = null;
        connectionStateDetailed = ClientState.PeerCreated;
    }
}
