// What the scene builders share, as a scene file would hold it: plain objects, UI controls with their
// inspector bindings, and the kept objects that every scene carries (JBXmlReader with its tables).
using System;
using System.IO;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
	public static GameObject Node(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Node(name, parent, active).AddComponent<T>();
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A button whose click is bound in the scene to a script's method, as the inspector binds it.</summary>
	public static Button Button(string name, Transform parent, UnityAction onClick = null)
	{
		Button b = Add<Button>(name, parent);
		if (onClick != null) UnityEventTools.AddPersistentListener(b.onClick, onClick);
		return b;
	}

	/// <summary>A toggle whose change is bound to a handler that takes the toggle itself.</summary>
	public static Toggle Toggle(string name, Transform parent, bool isOn, UnityAction<Toggle> onChanged = null, ToggleGroup group = null)
	{
		Toggle t = Add<Toggle>(name, parent);
		t.isOn = isOn;
		t.group = group;
		if (onChanged != null) UnityEventTools.AddObjectPersistentListener(t.onValueChanged, onChanged, t);
		return t;
	}

	/// <summary>An input field with its text child.</summary>
	public static InputField Input(string name, Transform parent, UnityAction onChanged = null)
	{
		InputField f = Add<InputField>(name, parent);
		f.textComponent = Text("Text", f.transform);
		if (onChanged != null) UnityEventTools.AddVoidPersistentListener(f.onValueChanged, onChanged);
		return f;
	}

	/// <summary>The JBXmlReader object with its tables; its Awake keeps the first one and removes later copies.</summary>
	public static JBXmlReader XmlReader()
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
		return reader;
	}

	static TextAsset Table(string name)
	{
		TextAsset asset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".xml")));
		asset.name = name;
		return asset;
	}
}
