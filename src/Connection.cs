using UnityEngine;
/// <summary>
/// 网络连接管理
/// </summary>
public class Connection : Photon.MonoBehaviour {
    // 网络连接状态
    private string state;
    // Use this for initialization
    void Start()
    {
        // The version string passed on the next line splits players: only clients using the same
        // value find each other.
        state = "Connect...";
        // 使用指定的游戏版本连接服务器
        PhotonNetwork.ConnectUsingSettings("JB2_Demo_v1.1");
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
    // 加入大厅之后的回调函数
    void OnJoinedLobby()
    {
        // 加入或创建指定名称的房间
        PhotonNetwork.JoinOrCreateRoom("test", new RoomOptions(), new TypedLobby("11", LobbyType.Default));
        // Every client joins the same room name in the same lobby, so all players share a single
        // room; the first arrival creates it.
        state = "Join or create Room...";
    }
    // 成功连接至服务器时的回调函数
    void OnConnectedToPhoton()
    {
        state = "Connect to srver successful!";
    }
    // 创建房间成功时的回调函数
    void OnCreatedRoom()
    {
        state = "Create Room successful.";
    }
    // 成功加入房间的回调函数
    void OnJoinedRoom()
    {
        // Photon spawns the prefab on every client in the room; only the copy owned here has
        // isMine set, which decides local or remote setup.
        state = "Joined Room successful.";
        // 创建一个预置对象
        PhotonNetwork.Instantiate("NetworkPlayer", Vector3.zero, Quaternion.identity, 0);
    }
}
