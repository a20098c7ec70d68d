// Stand-in for Photon PUN's room and player classes (the game's Photon server is not rebuilt here):
// RoomInfo, Room, RoomOptions, TypedLobby, LobbyType, PhotonPlayer
// and ExitGames' Hashtable. Rooms are kept in memory by PhotonNetwork.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's Hashtable: a missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; TryGetValue(key, out v); return v; }
			set { base[key] = value; }
		}
	}
}

public enum LobbyType { Default }

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
	public string Name;
	public LobbyType Type;
	public TypedLobby() { Name = ""; }
	public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsVisible = true;
	public bool IsOpen = true;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby;
}

public class RoomInfo
{
	public string name { get; internal set; }
	public int playerCount { get; internal set; }
	/// <summary>0: no limit.</summary>
	public int maxPlayers { get; internal set; }
	public bool open { get; internal set; }
	public bool visible { get; internal set; }
	public Hashtable customProperties { get; internal set; }
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly string[] propertiesListedInLobby;
	/// <summary>The peer who is the room's master; null when it is the local client.</summary>
	internal PhotonPlayer master;

	internal Room(string name, RoomOptions options)
	{
		this.name = name;
		maxPlayers = options.MaxPlayers;
		base.open = options.IsOpen;
		visible = options.IsVisible;
		customProperties = new Hashtable();
		if (options.CustomRoomProperties != null) foreach (var p in options.CustomRoomProperties) customProperties[p.Key] = p.Value;
		propertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
	}

	public new bool open { get { return base.open; } set { base.open = value; } }

	internal bool full { get { return maxPlayers > 0 && playerCount >= maxPlayers; } }
	internal void Add(PhotonPlayer p) { players.Add(p); playerCount = players.Count; }
	internal void Remove(PhotonPlayer p) { players.Remove(p); playerCount = players.Count; }
	internal int NextActorId()
	{
		int id = 1;
		foreach (PhotonPlayer p in players) if (p.ID > id) id = p.ID;
		return id + 1;
	}

	/// <summary>The room as the lobby's list shows it: only the custom properties listed for the lobby.</summary>
	internal RoomInfo ForLobby()
	{
		var info = new RoomInfo { name = name, playerCount = playerCount, maxPlayers = maxPlayers, open = open, visible = visible, customProperties = new Hashtable() };
		foreach (string key in propertiesListedInLobby) if (customProperties.ContainsKey(key)) info.customProperties[key] = customProperties[key];
		return info;
	}
}

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name;
	public readonly bool isLocal;

	internal PhotonPlayer(int id, string name, bool isLocal)
	{
		ID = id;
		this.name = name;
		this.isLocal = isLocal;
	}

	public static PhotonPlayer Find(int ID) { return PhotonNetwork.FindPlayer(ID); }

	public override string ToString() { return "#" + ID + " '" + name + "'"; }
}

