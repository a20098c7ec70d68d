using StandIn;
using UnityEngine;
using Xunit;

public class PhotonStandInTests
{
	class Listener : MonoBehaviour
	{
		public string log = "";
		void OnConnectedToPhoton() { log += "C"; }
		void OnJoinedLobby() { log += "L"; }
		void OnJoinedRoom() { log += "R"; }
		void OnPhotonJoinRoomFailed(object[] codeAndMsg) { log += "F" + codeAndMsg[0]; }
	}

	class Target : MonoBehaviour
	{
		public string got;
		[PunRPC] void OnHit(int damage, string who, PhotonMessageInfo info) { got = damage + who + info.sender.ID + "@" + info.photonView.viewID; }
	}

	static void ConnectAndCreateRoom()
	{
		PhotonNetwork.ConnectUsingSettings("v1");
		Driver.Frame();
		Driver.Frame();
		PhotonNetwork.CreateRoom("MINE", new RoomOptions { MaxPlayers = 4 }, TypedLobby.Default);
		Driver.Frame();
	}

	[Fact]
	public void ConnectingJoinsTheLobbyOnLaterFramesAndClosedOrFullRoomsRefuseTheJoin()
	{
		Driver.Reset();
		Listener l = new GameObject("listener").AddComponent<Listener>();
		PhotonNetwork.ConnectUsingSettings("v1");
		Assert.Equal(ConnectionState.Connecting, PhotonNetwork.connectionState);
		Driver.Frame();
		Assert.Equal("C", l.log);
		Driver.Frame();
		Assert.Equal("CL", l.log);
		Assert.True(PhotonNetwork.insideLobby);

		PhotonStandIn.ListRoom("FULL", 5, 5, true);
		PhotonStandIn.ListRoom("SHUT", 1, 5, false);
		PhotonStandIn.ListRoom("OPEN", 2, 5, true);
		PhotonNetwork.JoinRoom("FULL");
		Driver.Frame();
		PhotonNetwork.JoinRoom("SHUT");
		Driver.Frame();
		Assert.Equal("CLF32765F32764", l.log);
		PhotonNetwork.JoinRoom("OPEN");
		Driver.Frame();
		Assert.Equal("CLF32765F32764R", l.log);
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal(3, PhotonNetwork.room.playerCount);
	}

	[Fact]
	public void RpcToAllCallsThePunRpcMethodWithItsInfoAndOneToAPeerIsNotDelivered()
	{
		Driver.Reset();
		ConnectAndCreateRoom();
		Driver.Prefab("Thing", () => { var g = new GameObject("Thing"); g.AddComponent<PhotonView>(); g.AddComponent<Target>(); return g; });
		GameObject mine = PhotonNetwork.Instantiate("Thing", Vector3.zero, Quaternion.identity, 0);
		PhotonStandIn.AddPeer("Bob");
		GameObject theirs = PhotonStandIn.InstantiateForPeer("Bob", "Thing", Vector3.zero, Quaternion.identity);
		Assert.True(mine.GetPhotonView().isMine);
		Assert.False(theirs.GetPhotonView().isMine);

		mine.GetPhotonView().RPC("OnHit", PhotonTargets.All, 7, "x");
		theirs.GetPhotonView().RPC("OnHit", theirs.GetPhotonView().owner, 1, "y");
		Assert.Equal("7x1@1001", mine.GetComponent<Target>().got);
		Assert.Null(theirs.GetComponent<Target>().got);
	}
}
