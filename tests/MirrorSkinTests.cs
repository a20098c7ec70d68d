using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static MatchTests;

/// <summary>
/// Custom skins in the match: another player's is asked for when his character shows a custom skin
/// and is worn when his answer comes; the local player's own is worn and sent to whoever asks. RPCs to a
/// peer are not delivered here, so the test reads what was sent to him (PhotonStandIn.Rpcs) and
/// delivers his answer to JBRPC as his client's RPC would arrive.
/// </summary>
public class MirrorSkinTests
{
	/// <summary>Creates room ROOM1 in the lobby and stays until the match scene has loaded.</summary>
	static void EnterMatch()
	{
		Scenes.RegisterAll();
		Driver.LoadScene("UINewLobby");
		Driver.Run(0.1f);
		Do("click Canvas(RoomList)/ButtonSet/Button(CreateRoom)", "type Canvas(CreateRoom)/InputField(RoomName) room1",
			"click Canvas(CreateRoom)/Button(Create)");
		while (Driver.CurrentScene != JBNetworkKit.gameSceneName) Driver.Frame();
		Driver.Frame();
	}

	static Texture2D RedSkin()
	{
		Texture2D tex = new Texture2D(64, 32);
		tex.SetPixel(9, 25, Color.red);
		tex.Apply();
		return tex;
	}

	static RENetworkCharacter Bob { get { return GameObject.FindGameObjectsWithTag("NetworkPlayer").Select(p => p.GetComponent<RENetworkCharacter>()).Single(c => !c.photonView.isMine); } }
	static Color[] Worn(RENetworkCharacter c) { return ((Texture2D)c.playerRender.HeadObj.GetComponent<MeshRenderer>().sharedMaterial.mainTexture).GetPixels(); }

	/// <summary>Bob's client sends his state: now in the custom skin he equipped at home.</summary>
	static void BobWears(string skin)
	{
		NetworkPlayerAttributes attributes = new NetworkPlayerAttributes(100, skin, string.Empty, string.Empty);
		attributes.name = "Bob";
		attributes.inited = true;
		PhotonStandIn.Receive(Bob.photonView, Bob.transform.position, Quaternion.identity, ObveVo.REPlayerState.Idle,
			ProtoSerialize.Serialize<NetworkPlayerAttributes>(attributes), (byte)0, Quaternion.identity);
		Driver.Frame();
	}

	/// <summary>Bob's client answers the request with his skin, serialized as his SkinManager does.</summary>
	static void BobAnswers(Texture2D skin)
	{
		PlayerSkinInfo info = new PlayerSkinInfo();
		info.id = Bob.photonView.viewID;
		info.skinData = SkinManager.mInstance.SerializeSkinData(skin);
		JBRPC.mInstance.ReceiveSkinInfo(ProtoSerialize.Serialize<PlayerSkinInfo>(info));
	}

	[Fact]
	public void APeersCustomSkinIsAskedForAndWornWhenItArrives()
	{
		TestGame.Fresh();
		EnterMatch();
		Do("peer Bob");
		Driver.Run(2f); // the player list is rebuilt 1.5 s after Bob joined

		BobWears("Custom Skin 3");
		var request = PhotonStandIn.Rpcs.Last(r => r.method == "ReceiveSkinRequest");
		Assert.Equal("Bob", request.target);
		Assert.Equal(PhotonNetwork.player.ID, ProtoSerialize.Deserialize<int>((byte[])request.args[0]));

		Texture2D red = RedSkin();
		BobAnswers(red);
		Assert.Equal(red.GetPixels(), Worn(Bob));
		Assert.Equal("Custom Skin 3", Bob.playerRender.m_SkinName);
		Driver.Run(1f);
		Assert.Single(PhotonStandIn.Rpcs, r => r.method == "ReceiveSkinRequest"); // asked once
		Assert.Equal(red.GetPixels(), Worn(Bob));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void ASkinArrivingBeforeThePlayerListIsBuiltIsWornOnceTheListHoldsItsPlayer()
	{
		TestGame.Fresh();
		EnterMatch();
		Texture2D red = RedSkin();
		string png = Path.Combine(Path.GetTempPath(), "mirror-skin-test.png");
		File.WriteAllBytes(png, red.EncodeToPNG());
		Do("peer Bob " + png, "wait 0.1"); // he joins in his custom skin: asked for it, his client answers
		Assert.Single(PhotonStandIn.Rpcs, r => r.method == "ReceiveSkinRequest" && r.target == "Bob");
		Assert.Empty(JBLocalGlobalInfo.mInstance.networkPlayerList);
		Assert.Equal(string.Empty, Bob.playerRender.m_SkinName); // waiting for it
		Driver.Run(3f);
		Assert.Equal(2, JBLocalGlobalInfo.mInstance.networkPlayerList.Count);
		Assert.Equal(red.GetPixels(), Worn(Bob));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheOwnCustomSkinIsWornInTheMatchAndSentToAPeerWhoAsks()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		TestGame.Fresh();
		UserdataController.SetFirstPlay(false);
		UserdataController.SetCurSkinName("Skin_1");
		UserdataController.SetSkinMasterEnableStaus(true);
		Scenes.RegisterAll();
		Driver.LoadScene(Scenes.First);
		Scenes.WaitForHomeStart();
		Texture2D red = RedSkin();
		SkinManager.mInstance.SaveEditingSkin(red); // the skin editor's save: back to the shop's skin tab
		Driver.Run(2.5f);
		Scenes.WaitForHomeStart();
		Do("click Canvas(Shop)/Node(Skin)/Button(Left)", "click Canvas(Shop)/Node(Skin)/Button(Equip)",
			"click Canvas(Shop)/Button(Back)", "click Canvas(MainMenu)/Button(Multiplayer)");
		EnterMatch();

		RENetworkCharacter me = JBRoomLogic.mInstance.localCharacter;
		Assert.Equal("Custom Skin 1", me.playerAttributes.skin);
		Assert.Equal(red.GetPixels(), Worn(me));

		Do("peer Bob");
		PhotonPlayer bob = PhotonNetwork.otherPlayers[0];
		JBRPC.mInstance.ReceiveSkinRequest(ProtoSerialize.Serialize<int>(bob.ID)); // Bob's client asks
		var answer = PhotonStandIn.Rpcs.Last(r => r.method == "ReceiveSkinInfo");
		Assert.Equal(bob.name, answer.target);
		PlayerSkinInfo info = ProtoSerialize.Deserialize<PlayerSkinInfo>((byte[])answer.args[0]);
		Assert.Equal(me.photonView.viewID, info.id);
		Texture2D sent = new Texture2D(2, 2);
		sent.LoadImage(info.skinData);
		Assert.Equal(red.GetPixels(), sent.GetPixels());
		Assert.Empty(Driver.Errors);
	}
}
