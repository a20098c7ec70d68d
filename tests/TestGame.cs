using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game for each test, and the tables loaded as a scene loads them.
/// </summary>
public static class TestGame
{
	const string TablesScene = "TestTables";
	static readonly string s_PrefsDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	static int s_PrefsCount;

	/// <summary>A new program start with empty saved data: the last test's objects end (what they save goes to its
	/// own file), then a new PlayerPrefs file, then Driver.Reset.</summary>
	public static void Fresh()
	{
		Driver.Reset();
		Directory.CreateDirectory(s_PrefsDir);
		string file = Path.Combine(s_PrefsDir, "prefs" + (++s_PrefsCount) + ".json");
		File.Delete(file);
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", file);
		Driver.Reset();
	}

	/// <summary>Loads a scene holding the JBXmlReader with its tables assigned, so its Awake reads them.</summary>
	public static JBXmlReader LoadTables()
	{
		Driver.RegisterScene(TablesScene, () => SceneKit.XmlReader());
		Driver.LoadScene(TablesScene);
		return JBXmlReader.mInstance;
	}
}
