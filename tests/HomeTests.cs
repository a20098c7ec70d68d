/*
 * Drives the home scene's first launch, starter pack, settings, privacy consent, follow rewards,
 * external links and loading screen through text commands. Each test swaps Debug.sink for a
 * collector in the constructor and puts the original back in Dispose. Tests can then check logged
 * errors and the "OpenURL: " lines that opened links produce. StartHome resets the saved data,
 * optionally ends first play, and loads the first scene. Restart also resets the driver and runs
 * one more second of game time before requiring no logged errors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The home jobs, through the player's UIHome and UILoadingScene builders.
/// </summary>
public class HomeTests : IDisposable
{
	/// <summary>
	/// Filled by the sink installed in the constructor, with one list for each test instance.
	/// </summary>
	readonly List<(LogType type, string text)> log = new List<(LogType, string)>();
	/// <summary>
	/// Kept so Dispose can restore the output that was in place before the test.
	/// </summary>
	readonly Action<LogType, string> consoleSink = Debug.sink;

	public HomeTests()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Installed before any scene loads, so startup messages are captured too.
		Debug.sink = (t, m) => log.Add((t, m));
	}

	public void Dispose() { Debug.sink = consoleSink; }

	/// <summary>A fresh install (or a returning player, whose first play is over) starting at the home.</summary>
	static void StartHome(bool returning = false)
	{
		TestGame.Fresh();
		// Without this, the home opens on the first-launch name canvas.
		if (returning) UserdataController.SetFirstPlay(false);
		Scenes.RegisterAll();
		Restart(false);
	}

	static void Restart(bool reset = true)
	{
		if (reset) Driver.Reset();
		Driver.LoadScene(Scenes.First);
		Scenes.WaitForHomeStart();
		// The extra second lets work scheduled after the home start finish before the error check.
		Driver.Run(1f);
		Assert.Empty(Driver.Errors);
	}

	static string Do(string command) { return Commands.Execute(command); }
	static bool Shown(string path) { return Commands.Find(path).activeInHierarchy; }
	static string TextOf(string path) { return Commands.Find(path).GetComponent<Text>().text; }
	static Toggle ToggleAt(string path) { return Commands.Find(path).GetComponent<Toggle>(); }

	[Fact]
	public void FirstLaunchNicknameIsFilteredAndAnEmptyOneRefused()
	{
		StartHome();
		Assert.True(Shown("Canvas(First)"));
		// Creating with an empty name shows the error and keeps the main menu hidden.
		Do("click Canvas(First)/Button(Create)");
		Assert.True(Shown("Canvas(First)/Text(Error)"));
		Assert.Equal("Illegal or empty nickname!", TextOf("Canvas(First)/Text(Error)"));
		Assert.False(Shown("Canvas(MainMenu)"));

		// The field's text already has the blocked word masked with asterisks, and that masked
		// name is what is saved.
		Assert.Equal("Canvas(First)/InputField(Name) reads \"Big***Boss\"", Do("type Canvas(First)/InputField(Name) BigFuckBoss"));
		Do("click Canvas(First)/Button(Create)");
		Assert.True(Shown("Canvas(MainMenu)"));
		Assert.False(Shown("Canvas(First)"));
		Assert.Equal("Big***Boss", TextOf("Canvas(MainMenu)/Button(NickName)/Text(NickName)"));
		Assert.Equal("Big***Boss", UserdataController.GetUsername());
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void StarterPackGrantsOnceAndTheNameIsKept()
	{
		StartHome();
		Do("type Canvas(First)/InputField(Name) Bob");
		Do("click Canvas(First)/Button(Create)");
		// Creating the name opens the starter pack offer.
		Assert.True(Shown("Canvas(Tips)/Tip(NewPlayerPack)"));
		UserdataController.AddWarehouseItemNum("Cop Card", 2); // bought before the pack is claimed
		Do("click Canvas(Tips)/Tip(NewPlayerPack)/Button(Claim)");
		Assert.False(Shown("Canvas(Tips)/Tip(NewPlayerPack)"));
		// Claiming adds to the existing count, 2 + 1 = 3, rather than overwriting it.
		Assert.Equal(3, UserdataController.GetWarehouseItemNum("Cop Card"));
		foreach (string item in new[] { "Spy Card", "Sprint Potion", "Rage Potion", "Recovery Potion" })
			Assert.Equal(1, UserdataController.GetWarehouseItemNum(item));
		Assert.Equal(2, UserdataController.GetWarehouseItemNum("Gem-Lv1"));
		Assert.Equal(2, UserdataController.GetWarehouseItemNum("Gem-Lv2"));

		Do("click Canvas(MainMenu)/Button(Setting)");
		Do("click Canvas(Setting)/Button(Back)");
		// Leaving the settings does not bring the claimed pack back.
		Assert.False(Shown("Canvas(Tips)/Tip(NewPlayerPack)"));
		// After the restart the claimed pack stays gone, and the name and counts persist.
		Restart();
		Assert.True(Shown("Canvas(MainMenu)"));
		Assert.False(Shown("Canvas(Tips)/Tip(NewPlayerPack)"));
		Assert.Equal("Bob", TextOf("Canvas(MainMenu)/Button(NickName)/Text(NickName)"));
		Assert.Equal(3, UserdataController.GetWarehouseItemNum("Cop Card"));
	}

	[Fact]
	public void SettingsAreSavedAppliedAndRestoredAndDeletingDataStartsOver()
	{
		StartHome(returning: true);
		Do("click Canvas(MainMenu)/Button(Setting)");
		Do("toggle Canvas(Setting)/Toggle(Music) off");
		Do("toggle Canvas(Setting)/Toggle(Sound) off");
		Do("toggle Canvas(Setting)/Toggle(FirstView) off");
		Do("toggle Canvas(Setting)/Toggle(FaceCamera) on");
		// The toggles apply at once: both audio sources go to volume 0 and each flag is saved.
		Assert.Equal(0f, UIAudios.mInstance.audioSource_bgm.volume);
		Assert.Equal(0f, UIAudios.mInstance.audioSource_UI.volume);
		Assert.False(UserdataController.GetMusic());
		Assert.False(UserdataController.GetSoundFx());
		Assert.False(UserdataController.GetFirstView());
		Assert.True(UserdataController.GetFaceCamera());

		Restart();
		// After the restart the toggles are restored from the saved flags. Music still plays, only
		// at volume 0.
		Assert.False(ToggleAt("Canvas(Setting)/Toggle(Music)").isOn);
		Assert.False(ToggleAt("Canvas(Setting)/Toggle(Sound)").isOn);
		Assert.False(ToggleAt("Canvas(Setting)/Toggle(FirstView)").isOn);
		Assert.True(ToggleAt("Canvas(Setting)/Toggle(FaceCamera)").isOn);
		Assert.Equal(0f, UIAudios.mInstance.audioSource_bgm.volume);
		Assert.True(UIAudios.mInstance.audioSource_bgm.isPlaying);

		Do("click Canvas(MainMenu)/Button(Setting)");
		Do("click Canvas(Setting)/Button(GameData)");
		// Deleting the game data goes through the loading scene, then back to a first-play home
		// with default settings, music included.
		Do("click Canvas(Setting)/Node(GameData)/Button(Delete)");
		Assert.Equal("UILoadingScene", Driver.CurrentScene);
		Driver.Run(2.1f);
		Scenes.WaitForHomeStart();
		Assert.True(Shown("Canvas(First)"));
		Assert.True(UserdataController.GetFirstPlay());
		Assert.True(UserdataController.GetMusic());
		Assert.Equal(1f, UIAudios.mInstance.audioSource_bgm.volume);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void OfflineVersionCheckLetsTheStartGoOnAndConsentGatesOk()
	{
		StartHome(returning: true);
		Assert.True(Shown("Canvas(MainMenu)"));
		// The version check fails here and logs an error, and the consent version keeps its
		// default.
		Assert.Contains(log, l => l.type == LogType.Error);
		Assert.Equal("v0.0.0", UserdataController.GetGDPRVersion());
		Assert.True(Time.time < 10f, "started by the failed check, not by the 10 s fallback");

		Do("click Canvas(MainMenu)/Button(Setting)");
		Do("click Canvas(Setting)/Button(Privacy)");
		Assert.True(Shown("Canvas(GDPR)"));
		// Agree starts on. Turning it off disables OK and saves the off status at once.
		Assert.True(ToggleAt("Canvas(GDPR)/Toggle(Agree)").isOn);
		Do("toggle Canvas(GDPR)/Toggle(Agree) off");
		Assert.Equal("disabled: Canvas(GDPR)/Button(OK)", Do("click Canvas(GDPR)/Button(OK)"));
		Assert.False(UserdataController.GetGDPRToggleStatus());
		Do("toggle Canvas(GDPR)/Toggle(Agree) on");
		Do("click Canvas(GDPR)/Button(OK)");
		Assert.True(Shown("Canvas(MainMenu)"));
		Assert.True(UserdataController.GetGDPRToggleStatus());
	}

	[Fact]
	public void FollowingPaysFiveCoinsOnceAndHidesTheButton()
	{
		StartHome(returning: true);
		int coins = UserdataController.GetCoin();
		Do("click Canvas(MainMenu)/Button(FollowFacebook)");
		Do("click Canvas(MainMenu)/Button(FollowTwitter)");
		// Each follow pays 5 coins, 10 for both, and logs the opened link.
		Assert.Equal(coins + 10, UserdataController.GetCoin());
		Assert.Contains(log, l => l.text == "OpenURL: https://www.facebook.com/examplestudio/");
		Assert.Contains(log, l => l.text == "OpenURL: https://twitter.com/examplestudio");
		Assert.False(Shown("Canvas(MainMenu)/Button(FollowFacebook)"));

		Restart();
		// After the restart the follow buttons stay hidden, so no second payment is possible.
		Assert.Equal("not on screen: Canvas(MainMenu)/Button(FollowTwitter)", Do("click Canvas(MainMenu)/Button(FollowTwitter)"));
		Assert.False(Shown("Canvas(MainMenu)/Button(FollowFacebook)"));
		Assert.Equal(coins + 10, UserdataController.GetCoin());
	}

	[Fact]
	public void LinksOpenTheirUrls()
	{
		StartHome(returning: true);
		// The clicks also walk through menus and sub-panels in order, and each must report a
		// successful click.
		foreach (string command in new[]
		{
			"Canvas(MainMenu)/Button(Facebook)", "Canvas(MainMenu)/Button(Twitter)", "Canvas(MainMenu)/Button(Mail)",
			"Canvas(MainMenu)/Button(MoreGame)", "Canvas(MoreGame)/Grid/Button(Game1)", "Canvas(MoreGame)/Button(Back)",
			"Canvas(MainMenu)/Button(Setting)", "Canvas(Setting)/Button(PrivacyData)", "Canvas(Setting)/Node(PrivacyData)/Button(UnityData)",
			"Canvas(Setting)/Button(Privacy)", "Canvas(GDPR)/Button(PrivacyPolicy)", "Canvas(GDPR)/Button(Terms)",
		})
			Assert.StartsWith("clicked", Do("click " + command));
		Assert.False(Shown("Canvas(MoreGame)/Grid/Button(Game0)"));
		// Substring(9) strips the 9-character "OpenURL: " prefix.
		List<string> opened = log.FindAll(l => l.text.StartsWith("OpenURL: ")).ConvertAll(l => l.text.Substring(9));
		// Seven of the twelve clicks open a link, in click order. The navigation clicks open none.
		Assert.Equal(new[]
		{
			"https://www.facebook.com/examplestudioofficial/", "https://twitter.com/examplestudio",
			"mailto:gamesupport@studio.example?subject=FromCNRJailbreak2Android&body=",
			"https://play.google.com/store/apps/details?id=com.example.minestrikenew", "https://unity3d.com/legal/privacy-policy",
			"http://www.studio.example/en/privacy/index.html", "http://www.studio.example/en/terms/termsofuse-cnrjb2.html",
		}, opened);
	}

	[Fact]
	public void LoadingScreenShowsATipAndABackgroundThenLoadsTheTarget()
	{
		TestGame.Fresh();
		Scenes.RegisterAll();
		// Loading a level shows UILoadingScene first, with a tip from the tip list and one of four
		// backgrounds.
		ToolClass.LoadLevel("UIHome");
		Driver.Frame();
		Assert.Equal("UILoadingScene", Driver.CurrentScene);
		Assert.Contains(TextOf("Canvas(Loading)/Text(Tip)"), GameDataKit.GetTipList());
		Assert.Matches("^LoadingSceneBg_[1-4]$", Commands.Find("Canvas(Loading)/Image(BG)").GetComponent<Image>().sprite.name);
		// The target is still loading at 1.9 s and has loaded by 2.1 s.
		Driver.Run(1.9f);
		Assert.Equal("UILoadingScene", Driver.CurrentScene);
		Driver.Run(0.2f);
		Assert.Equal("UIHome", Driver.CurrentScene);
		Assert.Empty(Driver.Errors);
	}
}
