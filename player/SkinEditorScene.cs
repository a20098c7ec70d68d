// The skin-editor scene (SkinManager.skinEditorSceneName) as its scene file holds it: the tables, the main camera,
// the character that wears the skin being edited and turns as the finger drags, and the save button, bound to the
// kept SkinManager, which saves the skin being edited and goes back to the shop's skin tab.
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
	static void RegisterSkinEditor()
	{
		Driver.RegisterScene(SkinManager.skinEditorSceneName, BuildSkinEditor);
	}

	static void BuildSkinEditor()
	{
		XmlReader();
		Camera cam = Add<Camera>("Main Camera", null);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 1, -4);

		GameObject character = new GameObject("Character");
		CharacterManagerSkinEditor editor = character.AddComponent<CharacterManagerSkinEditor>();
		editor.pRenderer = Character(character.transform);
		editor.iRenderer = editor.pRenderer.GetComponent<ObveVo.REItemRenderer>();
		character.AddComponent<UISkinEditFingerEvent>();

		Transform canvas = Node("Canvas(SkinEditor)", null).transform;
		Button save = Button("Button(Save)", canvas);
		UnityEventTools.AddObjectPersistentListener(save.onClick, SkinManager.mInstance.SaveEditingSkin, SkinManager.mInstance.editingTex);
	}
}
