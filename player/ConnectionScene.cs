// The scene "Connection" of the first commit's connection demo: one Connection object, which connects, joins or
// creates room "test" and instantiates "NetworkPlayer". The match's character needs the match around it, so that
// prefab is a blank placeholder with its PhotonView (its model is art, which is missing).
using StandIn;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterConnection()
	{
		Driver.RegisterScene("Connection", () => new GameObject("Connection").AddComponent<Connection>());
		Driver.Prefab("NetworkPlayer", () => new GameObject("NetworkPlayer", typeof(PhotonView)));
	}
}
