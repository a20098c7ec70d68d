using System;
using System.Collections.Generic;
using UnityEngine;
using ObveVo;

/// <summary>
/// The kept object named "SkinManager": the player's own skin and the custom skins, which are saved so
/// they last between runs, and the way into the skin editor.
/// </summary>
public class SkinManager : MonoBehaviour
{
	public static SkinManager mInstance;

	public const string skinEditorSceneName = "UISkinEditor";

	public List<SkinEntity> myCustomSkinEntityList = new List<SkinEntity>();

	public SkinEntity myCharacterSkinEntity = new SkinEntity();

	// The custom skin open in the editor; null while a new one is being made.
	public SkinEntity editingSkinEntity;

	// The texture open in the editor: the edited custom skin's own, or a copy of the current skin's for a new one.
	public Texture2D editingTex;

	void Awake()
	{
		// The first instance is kept; a copy from a reloaded scene removes itself.
		if (mInstance != null && mInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		mInstance = this;
		DontDestroyOnLoad(gameObject);
		LoadCustomSkins();
		string curSkinName = UserdataController.GetCurSkinName();
		myCharacterSkinEntity = FindCustomSkin(curSkinName) ?? SystemSkin(curSkinName);
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	private static SkinEntity SystemSkin(string skinName)
	{
		SkinEntity skin = new SkinEntity();
		skin.name = skinName;
		skin.tex = Resources.Load("Textures/Skin/" + skinName, typeof(Texture2D)) as Texture2D;
		return skin;
	}

	public SkinEntity FindCustomSkin(string skinName)
	{
		return myCustomSkinEntityList.Find(s => s.name == skinName);
	}

	/// <summary>
	/// The index runs over the shop's system skins first, then the custom skins.
	/// </summary>
	public void SetCurSettedSkin(int index)
	{
		List<ShopSkinData> systemSkins = GameDataKit.GetShopSkinList();
		myCharacterSkinEntity = index < systemSkins.Count ? SystemSkin(systemSkins[index].name) : myCustomSkinEntityList[index - systemSkins.Count];
	}

	public void DeleteSkin(int index)
	{
		myCustomSkinEntityList.RemoveAt(index - GameDataKit.GetShopSkinList().Count);
		SaveCustomSkins();
	}

	public void LoadEditorForNewSkin()
	{
		editingSkinEntity = null;
		editingTex = CopySkin(myCharacterSkinEntity.tex);
		ToolClass.LoadLevel(skinEditorSceneName);
	}

	public void LoadEditorForExistSkin(string skinName)
	{
		editingSkinEntity = FindCustomSkin(skinName);
		editingTex = editingSkinEntity.tex;
		ToolClass.LoadLevel(skinEditorSceneName);
	}

	/// <summary>
	/// A skin without pixels (its art missing) gives a blank skin of the renderer's layout.
	/// </summary>
	private static Texture2D CopySkin(Texture2D tex)
	{
		bool blank = tex.width == 0;
		Texture2D copy = new Texture2D(blank ? (int)REPlayerRenderer.TexWidth : tex.width, blank ? (int)REPlayerRenderer.TexHeight : tex.height);
		if (!blank)
		{
			copy.SetPixels(tex.GetPixels());
		}
		copy.Apply();
		return copy;
	}

	/// <summary>
	/// Keeps the edited texture as the skin being edited, or as a new custom skin, and goes back to
	/// the shop's skin tab.
	/// </summary>
	public void SaveEditingSkin(Texture2D tex)
	{
		if (editingSkinEntity == null)
		{
			editingSkinEntity = new SkinEntity();
			int n = myCustomSkinEntityList.Count + 1;
			while (FindCustomSkin("Custom Skin " + n) != null)
			{
				n++;
			}
			editingSkinEntity.name = "Custom Skin " + n;
			myCustomSkinEntityList.Add(editingSkinEntity);
		}
		editingSkinEntity.tex = tex;
		SaveCustomSkins();
		UserdataController.SetFromSkinEditorSceneToHome(true);
		ToolClass.LoadLevel("UIHome");
	}

	public byte[] SerializeSkinData(Texture2D tex)
	{
		return tex.EncodeToPNG();
	}

	public static Material DeserializeSkinDataToMat(byte[] skinData)
	{
		Texture2D tex = new Texture2D(2, 2);
		tex.LoadImage(skinData);
		Material mat = new Material(Shader.Find("Unlit/Texture"));
		mat.mainTexture = tex;
		return mat;
	}

	private void LoadCustomSkins()
	{
		myCustomSkinEntityList.Clear();
		foreach (string skinName in PlayerPrefs.GetString("CustomSkinNames", string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			SkinEntity skin = new SkinEntity();
			skin.name = skinName;
			skin.tex = new Texture2D(2, 2);
			skin.tex.LoadImage(Convert.FromBase64String(PlayerPrefs.GetString("CustomSkin_" + skinName)));
			myCustomSkinEntityList.Add(skin);
		}
	}

	private void SaveCustomSkins()
	{
		string names = string.Empty;
		foreach (SkinEntity skin in myCustomSkinEntityList)
		{
			names += skin.name + ";";
			PlayerPrefs.SetString("CustomSkin_" + skin.name, Convert.ToBase64String(SerializeSkinData(skin.tex)));
		}
		PlayerPrefs.SetString("CustomSkinNames", names);
	}
}
