// The player's typed commands: the user's input to the running game, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Commands
{
	/// <summary>
	/// Takes the first word of the line as the command and hands the rest, as one string, to that
	/// command's handler. Every command reports in words, one line or several, so a script can read
	/// what the user would see.
	/// </summary>
	public static string Execute(string line)
	{
		// A split count of 2 keeps the whole remainder as one piece. For example, "type
		// Canvas(First)/InputField(Name) Bob Smith" gives "type" and
		// "Canvas(First)/InputField(Name) Bob Smith", so texts keep their spaces.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				// The invariant culture reads "0.5" as half a second under any locale.
				Driver.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return "waited " + arg + " s";
			case "scene":
				return Driver.CurrentScene;
			case "click":
				return Click(arg);
			case "toggle":
				// The path is everything before the last space, and only a last word of "on" turns
				// the toggle on. For example, "toggle Canvas(Setting)/Toggle(Music) off" gives
				// that path and false. With no space, Math.Max makes the path empty.
				return SetToggle(arg.Substring(0, Math.Max(0, arg.LastIndexOf(' '))), arg.EndsWith(" on"));
			case "type":
				return Type(arg);
			case "show":
				return Show(arg);
			case "room":
				return ListRoom(arg);
			case "peer":
				return AddPeer(arg);
			case "rooms":
				return ShowRooms();
			case "choose":
				return ChooseRoom(arg);
			case "cells":
				return Cells(arg);
			case "pick":
				return Pick(arg);
			case "drag":
				return Drag(arg);
			case "leave":
				return RemovePeer(arg);
			case "press":
				return Press(arg, true);
			case "release":
				return Press(arg, false);
			case "animals":
				return Animals();
			case "meet":
				return Meet(arg);
			case "strike":
				return Strike(arg);
			case "sent":
				return Sent();
			case "status":
				return Status();
			case "goto":
				return Goto(arg);
			case "ping":
				return Ping(arg);
			case "ad":
				return Ad();
			case "say":
				return Say(arg);
			case "vote":
				return Vote(arg);
			default:
				return "unknown command: " + words[0];
		}
	}

	/// <summary>The object at a path such as "Canvas(First)/Button(Create)", inactive ones too.</summary>
	public static GameObject Find(string path) { return FindAll(path).FirstOrDefault(); }

	/// <summary>Every object at that path, in scene order.</summary>
	public static IEnumerable<GameObject> FindAll(string path)
	{
		// The path's last part is the object's own name; the parts before it name its parents,
		// nearest last. Slashes at either end are ignored.
		string[] parts = path.Trim('/').Split('/');
		foreach (GameObject go in Driver.AllSceneObjects())
		{
			if (go.name != parts[parts.Length - 1]) continue;
			Transform t = go.transform;
			int i = parts.Length - 2;
			// Climbs one parent per path part while names match, stopping at a mismatch or at a
			// root. For "Canvas(First)/Button(Create)", i starts at 0; a parent named
			// Canvas(First) moves t up and leaves i at -1. The path need not reach a root, so a
			// tail of a deeper object's parent chain matches too.
			for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
			// i below zero means every part matched. The lazy yield lets Find stop at the first
			// match.
			if (i < 0) yield return go;
		}
	}

	/// <summary>A click as the user makes it: only on an active, interactable control.</summary>
	public static string Click(string path) { return Click(Find(path), path); }

	/// <summary>
	/// The path serves only the report. The three checks are what keeps a user's tap from acting:
	/// not shown, nothing that takes a click, or a Selectable that is not interactable.
	/// </summary>
	static string Click(GameObject go, string path)
	{
		if (go == null || !go.activeInHierarchy) return "not on screen: " + path;
		IPointerClickHandler handler = go.GetComponent<IPointerClickHandler>();
		if (handler == null) return "not clickable: " + path;
		if (handler is Selectable s && !s.IsInteractable()) return "disabled: " + path;
		// One frame runs after the click, so the report and the next command see what the click
		// started.
		handler.OnPointerClick(new PointerEventData(null));
		Driver.Frame();
		return "clicked " + path;
	}

	public static string SetToggle(string path, bool on)
	{
		GameObject go = Find(path);
		Toggle toggle = go != null ? go.GetComponent<Toggle>() : null;
		if (toggle == null || !go.activeInHierarchy) return "no toggle on screen: " + path;
		// The toggle is clicked only when its state differs, so its listeners fire only on a real
		// change. Reading isOn afterwards reports the state the click left, unchanged if the click
		// was refused.
		if (toggle.isOn != on) Click(path);
		return path + " is " + (toggle.isOn ? "on" : "off");
	}

	static string Type(string arg)
	{
		int space = arg.IndexOf(' ');
		// The path ends at the first space, so it cannot hold one. Everything after that space is
		// the text; with no space the field is cleared.
		string path = space < 0 ? arg : arg.Substring(0, space);
		string text = space < 0 ? "" : arg.Substring(space + 1);
		GameObject go = Find(path);
		InputField field = go != null ? go.GetComponent<InputField>() : null;
		if (field == null || !go.activeInHierarchy) return "no input field on screen: " + path;
		field.text = text;
		// Setting text alone does not end the edit, so onEndEdit is invoked with the field's text,
		// as leaving the field would. The report reads the text back after the frame.
		field.onEndEdit.Invoke(field.text);
		Driver.Frame();
		return path + " reads \"" + field.text + "\"";
	}

	/// <summary>show [PATH [N]]: what the user sees of an object (the Nth at that path): shown or not, its text, toggle,
	/// fill, sprite, colour, facing, light, sound and worn skin, and the same of what it shows inside.</summary>
	public static string Show(string arg)
	{
		int space = arg.LastIndexOf(' '), n = 1;
		// The last word counts as N only if it parses as a number. For example, "show
		// Grid/Toggle(ShopGearCell) 3" gives that path and 3. A failed TryParse sets n to 0, which
		// Mathf.Max below turns back into 1.
		string path = space > 0 && int.TryParse(arg.Substring(space + 1), out n) ? arg.Substring(0, space) : arg;
		// An N past the last match gives null, and that falls through to the scene listing.
		GameObject go = path.Length == 0 ? null : FindAll(path).Skip(Mathf.Max(n, 1) - 1).FirstOrDefault();
		var lines = new List<string>();
		if (go == null)
		{
			lines.Add("scene " + Driver.CurrentScene + ":");
			foreach (GameObject root in Driver.AllSceneObjects())
				if (root.transform.parent == null && root.activeInHierarchy) lines.Add("  " + root.name);
			return string.Join("\n", lines);
		}
		// A hidden object is still described. Its children are described only if shown, and one
		// level deep only.
		lines.Add(go.name + (go.activeInHierarchy ? " (shown)" : " (hidden)"));
		Describe(go, "  ", lines);
		foreach (Transform child in go.transform)
			if (child.gameObject.activeInHierarchy)
			{
				lines.Add("  " + child.name);
				Describe(child.gameObject, "    ", lines);
			}
		return string.Join("\n", lines);
	}

	/// <summary>
	/// Each trait adds a line only where it differs from a plain default: fill below 1, colour
	/// other than white, a rotation other than none. A bare object adds nothing.
	/// </summary>
	static void Describe(GameObject go, string indent, List<string> lines)
	{
		Text text = go.GetComponent<Text>();
		if (text != null) lines.Add(indent + "text: " + text.text);
		InputField field = go.GetComponent<InputField>();
		if (field != null) lines.Add(indent + "input: " + field.text);
		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle != null) lines.Add(indent + "toggle: " + (toggle.isOn ? "on" : "off"));
		Selectable selectable = go.GetComponent<Selectable>();
		if (selectable != null && !selectable.interactable) lines.Add(indent + "disabled");
		Image image = go.GetComponent<Image>();
		// "0.##" prints 0.5 as "0.5" and 0.333 as "0.33".
		if (image != null && image.fillAmount < 1f) lines.Add(indent + "fill: " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
		if (image != null && image.sprite != null) lines.Add(indent + "sprite: " + image.sprite.name);
		Graphic graphic = go.GetComponent<Graphic>();
		if (graphic != null && graphic.color != Color.white) lines.Add(indent + "colour: " + graphic.color);
		if (go.transform.localRotation != Quaternion.identity) lines.Add(indent + "facing: " + go.transform.localEulerAngles.ToString("0.#"));
		TextMesh mesh = go.GetComponent<TextMesh>();
		if (mesh != null) lines.Add(indent + "text: " + mesh.text);
		Light light = go.GetComponent<Light>();
		if (light != null) lines.Add(indent + "light: intensity " + light.intensity.ToString("0.##", CultureInfo.InvariantCulture) + ", colour " + light.color);
		RENetworkCharacter character = go.GetComponent<RENetworkCharacter>();
		// The skin line appears only when the head's shared material carries a Texture2D. Its size
		// and digest follow only for a texture wider than zero.
		if (character != null && character.playerRender.HeadObj.GetComponent<Renderer>().sharedMaterial?.mainTexture is Texture2D worn)
			lines.Add(indent + "wears: " + character.playerRender.m_SkinName + (worn.width > 0 ? ", " + Pixels(worn) : ""));
		foreach (AudioSource audio in go.GetComponents<AudioSource>())
			lines.Add(indent + "audio: " + (audio.clip != null ? audio.clip.name : "no clip") + (audio.isPlaying ? ", playing" : ", silent")
				+ (audio.loop ? " (loop)" : "") + ", volume " + audio.volume.ToString("0.##", CultureInfo.InvariantCulture)
				+ (audio.lastOneShot != null ? ", last sounded " + audio.lastOneShot.name : ""));
	}
}
