// Stand-in for Photon PUN's types: views, players, rooms, behaviours, RPCs and the enums the game uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    /// <summary>Receives Photon's callbacks; override the ones needed.</summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToPhoton() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
    }
}

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Reading a missing key throws KeyNotFoundException here, whereas Photon's Hashtable returns
    /// null.
    /// </summary>
    public class Hashtable : Dictionary<object, object> { }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public enum PhotonTargets { All, AllBuffered, AllViaServer, AllBufferedViaServer }

public enum PhotonLogLevel { ErrorsOnly }

public enum DisconnectCause
{
    DisconnectByServerUserLimit, ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByServerLogic,
    Exception, InvalidAuthentication, MaxCcuReached, InvalidRegion, SecurityExceptionOnConnect,
    DisconnectByClientTimeout, InternalReceiveException, AuthenticationTicketExpired
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class TypedLobby { }

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;

    internal Room(string name, byte maxPlayers)
    {
        Name = name;
        // 0 means no cap, as on the server.
        MaxPlayers = maxPlayers == 0 ? byte.MaxValue : maxPlayers;
    }

    public string Name { get; private set; }
    public byte MaxPlayers { get; private set; }
    public int PlayerCount { get { return players.Count; } }
}

public class PhotonPlayer
{
    internal int score;

    public PhotonPlayer(int id, bool isLocal)
    {
        ID = id;
        IsLocal = isLocal;
        NickName = "";
    }

    public int ID { get; private set; }
    public bool IsLocal { get; private set; }
    public string NickName { get; set; }

    public static PhotonPlayer Find(int ID) { return PhotonNetwork.FindPlayer(ID); }

    /// <summary>The next player in the room, or null when alone.</summary>
    public PhotonPlayer GetNext()
    {
        PhotonPlayer[] list = PhotonNetwork.playerList;
        int index = Array.IndexOf(list, this);
        return list.Length < 2 || index < 0 ? null : list[(index + 1) % list.Length];
    }
}

public static class ScoreExtensions
{
    /// <summary>
    /// The score is a plain field on this object, whereas PUN keeps it in the player's custom
    /// properties and syncs it to the room.
    /// </summary>
    public static void SetScore(this PhotonPlayer player, int newScore) { player.score = newScore; }
    public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent) { player.score += scoreToAddToCurrent; }
    public static int GetScore(this PhotonPlayer player) { return player.score; }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public PhotonPlayer owner;
    public object[] instantiationData;

    public int ownerId { get { return owner == null ? 0 : owner.ID; } }

    /// <summary>A scene object (no owner) is the master client's.</summary>
    public bool isMine { get { return owner == null ? PhotonNetwork.isMasterClient : owner.IsLocal; } }

    public static PhotonView Find(int viewID) { return PhotonNetwork.FindView(viewID); }

    /// <summary>This client is every target, so the method runs here at once.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // PUN holds back AllViaServer calls, the local one included, until the server echoes them,
        // while here every target runs inside this call, before RPC returns.
        foreach (UnityEngine.MonoBehaviour component in GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type t = component.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetCustomAttribute<PunRPC>() != null);
                if (method == null) continue;
                try { method.Invoke(component, parameters); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                break;
            }
        }
    }
}

public class PhotonStream
{
    readonly Queue<object> data = new Queue<object>();
    public PhotonStream(bool write) { isWriting = write; }
    public bool isWriting { get; private set; }
    public void SendNext(object obj) { data.Enqueue(obj); }
    public object ReceiveNext() { return data.Dequeue(); }
}

public struct PhotonMessageInfo { }
