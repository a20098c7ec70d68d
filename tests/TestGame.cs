using System;
using System.IO;
using StandIn;
using UnityEngine;

/// <summary>
/// A fresh start of the game for each test, and the tables loaded as a scene loads them.
/// </summary>
public static class TestGame
{
	const string TablesScene = "TestTables";
	static readonly string s_PrefsDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	static int s_PrefsCount;

	/// <summary>A new program start with empty saved data: its own PlayerPrefs file, then Driver.Reset.</summary>
	public static void Fresh()
	{
		Directory.CreateDirectory(s_PrefsDir);
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", Path.Combine(s_PrefsDir, "prefs" + (++s_PrefsCount) + ".json"));
		Driver.Reset();
	}

	/// <summary>Loads a scene holding the JBXmlReader with its tables assigned, so its Awake reads them.</summary>
	public static JBXmlReader LoadTables()
	{
		Driver.RegisterScene(TablesScene, BuildTables);
		Driver.LoadScene(TablesScene);
		return JBXmlReader.mInstance;
	}

	static void BuildTables()
	{
		JBXmlReader reader = new GameObject("JBXmlReader").AddComponent<JBXmlReader>();
		reader.xmlDataCharacterAttributes = Table("CharacterAttributes");
		reader.xmlDataWeapon = Table("Weapon");
		reader.xmlDataBagItem = Table("BagItem");
		reader.xmlDataWarehouseItem = Table("WarehouseItem");
		reader.xmlDataHandbook = Table("Handbook");
		reader.xmlDataChestItem = Table("ChestItem");
		reader.xmlDataArmor = Table("Armor");
		reader.xmlDataSpyTask = Table("SpyTask");
		reader.xmlDataRobberTask = Table("RobberTask");
		reader.xmlDataTips = Table("Tips");
		reader.xmlDataShopGear = Table("ShopGear");
		reader.xmlDataShopSkin = Table("ShopSkin");
		reader.xmlDataMysteryShopItem = Table("MysteryShopItem");
	}

	static TextAsset Table(string name)
	{
		var asset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".xml")));
		asset.name = name;
		return asset;
	}
}
