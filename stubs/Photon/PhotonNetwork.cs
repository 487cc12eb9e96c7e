// Stand-in for Photon PUN and its cloud: one local client, rooms kept in a table in this process, no network.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
    static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
    static int lastViewNumber, lastRoomNumber;

    public static PhotonLogLevel logLevel;
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static float BackgroundTimeout;
    public static bool connected { get; private set; }
    public static Room room { get; private set; }
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(1, true);

    static PhotonNetwork()
    {
        Engine.Resetting += () =>
        {
            rooms.Clear();
            views.Clear();
            connected = false;
            room = null;
            player = new PhotonPlayer(1, true);
            autoJoinLobby = true;
        };
    }

    public static string playerName
    {
        get { return player.NickName; }
        set { player.NickName = value; }
    }

    public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }
    public static PhotonPlayer masterClient { get { return room == null ? null : room.master; } }
    public static bool isMasterClient { get { return room != null && room.master == player; } }

    // There is no network, so no time passes on the way.
    public static int GetPing() { return 0; }

    /// <summary>Sends the callback to every live Photon.PunBehaviour at the next frame, as from the server.</summary>
    static void Callback(string name, params object[] args)
    {
        Engine.Post(() =>
        {
            foreach (Photon.PunBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>())
                Engine.Send(behaviour, name, args);
        });
    }

    /// <summary>
    /// The version is ignored and the connection always succeeds, so OnFailedToConnectToPhoton
    /// never comes from here, as it can in PUN.
    /// </summary>
    public static bool ConnectUsingSettings(string version)
    {
        connected = true;
        Callback("OnConnectedToPhoton");
        Callback("OnConnectedToMaster");
        return true;
    }

    public static void Disconnect()
    {
        if (!connected) return;
        if (room != null) LeaveCurrentRoom();
        connected = false;
        Callback("OnDisconnectedFromPhoton");
    }

    public static bool JoinRandomRoom()
    {
        Room open = rooms.Values.FirstOrDefault(r => r.PlayerCount < r.MaxPlayers);
        if (open == null) Callback("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
        else Join(open);
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        // PUN's server gives a room with a null name a unique GUID string, while here it gets
        // "Room" and a running count.
        roomName = roomName ?? "Room " + (++lastRoomNumber);
        if (rooms.ContainsKey(roomName))
        {
            Callback("OnPhotonCreateRoomFailed", new object[] { new object[] { (short)32766, "A game with the specified id already exist." } });
            return true;
        }
        Join(rooms[roomName] = new Room(roomName, roomOptions == null ? (byte)0 : roomOptions.MaxPlayers));
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Room existing;
        if (!rooms.TryGetValue(roomName, out existing)) return CreateRoom(roomName, roomOptions, typedLobby);
        Join(existing);
        return true;
    }

    public static bool ReJoinRoom(string roomName)
    {
        Room existing;
        if (rooms.TryGetValue(roomName, out existing)) Join(existing);
        else Callback("OnPhotonJoinRoomFailed", new object[] { new object[] { (short)32758, "Game does not exist" } });
        return true;
    }

    static void Join(Room target)
    {
        Engine.Post(() =>
        {
            target.players.Add(player);
            if (target.master == null) target.master = player;
            room = target;
        });
        Callback("OnJoinedRoom");
    }

    public static bool LeaveRoom()
    {
        if (room == null) return false;
        LeaveCurrentRoom();
        // Back on the master server; autoJoinLobby is off, so no lobby follows.
        Engine.Post(() => Callback("OnConnectedToMaster"));
        return true;
    }

    static void LeaveCurrentRoom()
    {
        room.players.Remove(player);
        if (room.master == player) room.master = room.players.FirstOrDefault();
        room = null;
        Callback("OnLeftRoom");
    }

    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        if (room == null || !room.players.Contains(masterClientPlayer)) return false;
        room.master = masterClientPlayer;
        return true;
    }

    /// <summary>
    /// automaticallySyncScene is never read here, whereas in PUN the master's load would also be
    /// followed by the room's other clients.
    /// </summary>
    public static void LoadLevel(string levelName) { SceneManager.LoadSceneAsync(levelName); }

    /// <summary>
    /// The group argument is ignored, whereas PUN uses it for interest groups.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        return Spawn(prefabName, position, rotation, player, data);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        // Only the master client may make scene objects.
        return isMasterClient ? Spawn(prefabName, position, rotation, null, data) : null;
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner, object[] data)
    {
        GameObject template = Resources.Load<GameObject>(prefabName);
        if (room == null || template == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate of " + prefabName + (room == null ? " outside a room" : ": no such prefab"));
            return null;
        }
        // Every view gets its id, owner and data before the clone awakes.
        return Engine.Instantiate(template, go =>
        {
            go.transform.position = position;
            go.transform.rotation = rotation;
            foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
            {
                view.viewID = (owner == null ? 0 : owner.ID * 1000) + (++lastViewNumber);
                view.owner = owner;
                view.instantiationData = data;
                views[view.viewID] = view;
            }
        });
    }

    /// <summary>
    /// Destroys only the local GameObject, whereas PUN removes the networked object on every client
    /// of the room.
    /// </summary>
    public static void Destroy(PhotonView targetView) { UnityEngine.Object.Destroy(targetView.gameObject); }

    internal static PhotonView FindView(int viewID)
    {
        PhotonView view;
        return views.TryGetValue(viewID, out view) && view != null ? view : null;
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        return playerList.FirstOrDefault(p => p.ID == id);
    }
}
