// Registers every scene builder and prefab of the game with the engine stand-in, as the built player holds them.
using StandIn;

public static partial class Scenes
{
	public const string First = "UIHome";

	public static void RegisterAll()
	{
		RegisterHome();
		RegisterLoading();
		RegisterLobby();
		RegisterSkinEditor();
		RegisterMatch();
		RegisterAnimals();
		RegisterConnection();
		Commands.ListenAsPeers();
	}
}
