/*
 * Walks the skin editor from the shop's skin tab and back, checking the edited texture, the saved
 * custom skins and how the shop lists them. StartHome sets invariant culture and a returning
 * player in Skin_1 with the skin master enabled, then loads home. ClickAndLoad clicks, checks that
 * the loading scene came up, runs 2.5 s and waits for the target scene's start. Driver.Reset
 * followed by LoadHome serves as a restart, so saved skins must still be listed afterwards.
 */
using System.Globalization;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The skin editor, reached from the shop's skin tab through the player's UIHome, UILoadingScene and
/// UISkinEditor builders.
/// </summary>
public class SkinEditorTests
{
	const string SkinTab = "Canvas(Shop)/Node(Skin)/";

	/// <summary>A returning player at home in the first system skin (the first one is one of two at random), with
	/// the skin master unlocked as the paid unlock leaves it.</summary>
	static void StartHome()
	{
		// Invariant culture keeps culture-sensitive formatting and parsing the same on every
		// machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		TestGame.Fresh();
		UserdataController.SetFirstPlay(false);
		UserdataController.SetCurSkinName("Skin_1");
		UserdataController.SetSkinMasterEnableStaus(true);
		Scenes.RegisterAll();
		LoadHome();
	}

	static void LoadHome()
	{
		Driver.LoadScene(Scenes.First);
		Scenes.WaitForHomeStart();
	}

	static string Do(string command) { return Commands.Execute(command); }
	static string SkinName() { return Commands.Find(SkinTab + "Text(Name)").GetComponent<Text>().text; }
	static Texture Worn() { return Commands.Find("Character/Player/Head").GetComponent<MeshRenderer>().material.mainTexture; }

	/// <summary>A button that loads another scene through the loading screen; the 2 s it shows, then the scene's start.</summary>
	static void ClickAndLoad(string path, string scene)
	{
		Do("click " + path);
		Assert.Equal("UILoadingScene", Driver.CurrentScene);
		Driver.Run(2.5f);
		Scenes.WaitForHomeStart();
		Assert.Equal(scene, Driver.CurrentScene);
	}

	[Fact]
	public void NewSkinIsTurnedSavedAndListedInTheShopAfterARestart()
	{
		StartHome();
		Do("click Canvas(MainMenu)/Button(Shop)");
		Do("toggle Canvas(Shop)/Toggle(Skin) on");
		ClickAndLoad(SkinTab + "Button(Custom)", SkinManager.skinEditorSceneName);
		// The editing texture of a new skin is the very texture on the head, 64 by 32.
		Texture2D tex = SkinManager.mInstance.editingTex;
		Assert.Same(tex, Worn());
		Assert.Equal((64, 32), (tex.width, tex.height));

		// A 40-pixel drag to the right turns the character to 340 degrees.
		Assert.Equal("dragged from 100 200 to 140 200", Do("drag 100 200 140 200"));
		Assert.Equal(340f, Commands.Find("Character").transform.eulerAngles.y, 3);

		// Saving returns home on the skin tab, where one step left from Skin_1 shows Custom Skin 1
		// with its edit node.
		ClickAndLoad("Canvas(SkinEditor)/Button(Save)", "UIHome");
		Assert.True(Commands.Find(SkinTab).activeInHierarchy);
		Assert.True(Commands.Find("Canvas(Shop)/Toggle(Skin)").GetComponent<Toggle>().isOn);
		Do("click " + SkinTab + "Button(Left)");
		Assert.Equal("Custom Skin 1", SkinName());
		Assert.True(Commands.Find(SkinTab + "Node(CustomEdit)").activeInHierarchy);

		// After the reset, Custom Skin 1 is loaded from storage with its 64-pixel-wide texture.
		Driver.Reset();
		LoadHome();
		Assert.True(Commands.Find("Canvas(MainMenu)").activeInHierarchy);
		Do("click Canvas(MainMenu)/Button(Shop)");
		Do("toggle Canvas(Shop)/Toggle(Skin) on");
		Do("click " + SkinTab + "Button(Left)");
		Assert.Equal("Custom Skin 1", SkinName());
		Assert.Equal(64, SkinManager.mInstance.FindCustomSkin("Custom Skin 1").tex.width);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void NewSkinCopiesTheCurrentSkinAndEditingOneKeepsItInPlace()
	{
		StartHome();
		Texture2D red = new Texture2D(64, 32);
		red.SetPixel(1, 1, Color.red);
		// Saving a red texture directly creates Custom Skin 1, and equipping it makes it the
		// current skin.
		SkinManager.mInstance.SaveEditingSkin(red);
		Driver.Run(2.5f);
		Scenes.WaitForHomeStart();
		Do("click " + SkinTab + "Button(Left)");
		Do("click " + SkinTab + "Button(Equip)");

		ClickAndLoad(SkinTab + "Button(Custom)", SkinManager.skinEditorSceneName);
		// A new skin copies the current one: a different texture object that has the same red
		// pixel.
		Assert.NotSame(red, Worn());
		Assert.Equal(Color.red, ((Texture2D)Worn()).GetPixel(1, 1));
		ClickAndLoad("Canvas(SkinEditor)/Button(Save)", "UIHome");
		Do("click " + SkinTab + "Button(Right)");
		Assert.Equal("Custom Skin 2", SkinName());

		Do("click " + SkinTab + "Button(Left)");
		// Editing Custom Skin 1 puts its own texture on the head. Saving keeps that same texture
		// object and adds no third skin.
		ClickAndLoad(SkinTab + "Node(CustomEdit)/Button(Edit)", SkinManager.skinEditorSceneName);
		Assert.Same(red, Worn());
		ClickAndLoad("Canvas(SkinEditor)/Button(Save)", "UIHome");
		Assert.Equal(2, SkinManager.mInstance.myCustomSkinEntityList.Count);
		Assert.Same(red, SkinManager.mInstance.FindCustomSkin("Custom Skin 1").tex);
		Assert.Empty(Driver.Errors);
	}
}
