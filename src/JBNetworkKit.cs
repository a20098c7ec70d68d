using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// The kept network helper: connects to the chosen region, creates and joins rooms, loads the match
/// when a room is joined, and creates the match's network objects on the master.
/// </summary>
public class JBNetworkKit : MonoBehaviour
{
	public static JBNetworkKit mInstance;

	// The scene that joining a room loads.
	public const string gameSceneName = "JBGame";

	private JBServerRegion mCurRegion = (JBServerRegion)255;
	private JBServerRegion mTargetRegion = (JBServerRegion)255;
	// Set while a switch waits for the old connection to close.
	private bool mReconnect;

	private System.Collections.Generic.List<GameObject> mNetworkAIList = new System.Collections.Generic.List<GameObject>();

	void Awake()
	{
		// Kept across scenes; a later copy from a reloaded scene removes itself.
		if (mInstance == null)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public bool NeedSwitchServer(JBServerRegion region)
	{
		return region != mCurRegion || !PhotonNetwork.connected;
	}

	/// <summary>
	/// Drops the current connection, if any, and connects to the region once it is gone.
	/// </summary>
	public void SwitchServerRegion(JBServerRegion region)
	{
		mTargetRegion = region;
		if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
		{
			mReconnect = true;
			PhotonNetwork.Disconnect();
			return;
		}
		Connect();
	}

	private void Connect()
	{
		mCurRegion = mTargetRegion;
		CloudRegionCode code;
		switch (mCurRegion)
		{
			case JBServerRegion.ASIA: code = CloudRegionCode.asia; break;
			case JBServerRegion.AU: code = CloudRegionCode.au; break;
			case JBServerRegion.EU: code = CloudRegionCode.eu; break;
			case JBServerRegion.JP: code = CloudRegionCode.jp; break;
			// DEFAULT connects to US, as the lobby shows it.
			default: code = CloudRegionCode.us; break;
		}
		PhotonNetwork.ConnectToRegion(code, GameVersionController.photonGameVersion);
	}

	void OnDisconnectedFromPhoton()
	{
		if (mReconnect)
		{
			mReconnect = false;
			Connect();
		}
	}

	public ConnectionState GetConnectionState()
	{
		return PhotonNetwork.connectionState;
	}

	public int GetPing()
	{
		return PhotonNetwork.GetPing();
	}

	/// <summary>
	/// The creator's name travels with the room into the lobby list.
	/// </summary>
	public void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		RoomOptions roomOptions = new RoomOptions();
		roomOptions.IsVisible = isVisible;
		roomOptions.IsOpen = isOpen;
		roomOptions.MaxPlayers = (byte)maxPlayers;
		roomOptions.CustomRoomProperties = new Hashtable();
		roomOptions.CustomRoomProperties["creator"] = PhotonNetwork.player.name;
		roomOptions.CustomRoomPropertiesForLobby = new string[] { "creator" };
		PhotonNetwork.CreateRoom(roomName, roomOptions, TypedLobby.Default);
	}

	public void JoinRoom(string roomName)
	{
		PhotonNetwork.JoinRoom(roomName);
	}

	public void JoinRandomRoom()
	{
		PhotonNetwork.JoinRandomRoom();
	}

	public void DisconnectPhotonNetwork()
	{
		mReconnect = false;
		PhotonNetwork.Disconnect();
	}

	void OnJoinedRoom()
	{
		if (UINewLobbyDirector.mInstance != null)
		{
			UINewLobbyDirector.mInstance.StopRoomExcuteTimeOut();
		}
		ToolClass.LoadLevel(gameSceneName);
	}

	/// <summary>
	/// Master only: the drop is a scene object placed at the "x_y_z" position and rotation of its info.
	/// </summary>
	public GameObject CreateNetworkDroppedItem(DropPropItemInfo info)
	{
		GameObject prop = PhotonNetwork.InstantiateSceneObject("DropProp", ParseVector(info.pos), Quaternion.Euler(ParseVector(info.rotation)), 0, null);
		info.propsViewID = prop.GetPhotonView().viewID;
		prop.GetComponent<DropPropPrefab>().itemInfo = info;
		return prop;
	}

	private static Vector3 ParseVector(string xyz)
	{
		string[] parts = xyz.Split('_');
		return new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));
	}

	public GameObject CreateNetworkAIItem(string aiName, Vector3 pos, Vector3 rot)
	{
		GameObject ai = PhotonNetwork.InstantiateSceneObject(aiName, pos, Quaternion.Euler(rot), 0, null);
		mNetworkAIList.Add(ai);
		return ai;
	}

	/// <summary>
	/// Counts the animals still alive and keeps the synced count in step.
	/// </summary>
	public int GetNetworkAINum()
	{
		mNetworkAIList.RemoveAll(ai => ai == null);
		if (JBNetworkGlobalInfo.mInstance != null)
		{
			JBNetworkGlobalInfo.mInstance.mNetworkAINum = mNetworkAIList.Count;
		}
		return mNetworkAIList.Count;
	}

	public void DestroyNetworkAIRPC(GameObject ai)
	{
		JBRPC.mInstance.DestroyNetworkAIRPC(ai);
	}
}
