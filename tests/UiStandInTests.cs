using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiStandInTests
{
	class Cell : MonoBehaviour
	{
		public int clicks;
		public void Clicked() { clicks++; }
	}

	[Fact]
	public void ToggleGroupKeepsOneOnAndEventsFireOnlyOnChange()
	{
		Driver.Reset();
		var group = new GameObject("group").AddComponent<ToggleGroup>();
		Toggle a = new GameObject("a").AddComponent<Toggle>(), b = new GameObject("b").AddComponent<Toggle>();
		string log = "";
		a.onValueChanged.AddListener(on => log += "a" + on + " ");
		b.onValueChanged.AddListener(on => log += "b" + on + " ");
		a.group = group; b.group = group;
		a.isOn = true;
		b.isOn = true;
		b.isOn = true;
		b.isOn = false;
		Assert.Equal("aTrue aFalse bTrue ", log);
		Assert.True(b.isOn);

		var field = new GameObject("field").AddComponent<InputField>();
		int changes = 0;
		field.onValueChanged.AddListener(s => changes++);
		field.text = "ROOM";
		field.text = "ROOM";
		Assert.Equal(1, changes);
	}

	[Fact]
	public void InstantiateKeepsSceneBindingsOnTheCopyAndDropsRuntimeListeners()
	{
		Driver.Reset();
		GameObject prefab = Driver.Prefab("Cell", () =>
		{
			var go = new GameObject("Cell", typeof(Button), typeof(Cell));
			UnityEventTools.AddPersistentListener(go.GetComponent<Button>().onClick, go.GetComponent<Cell>().Clicked);
			return go;
		});
		int runtime = 0;
		prefab.GetComponent<Button>().onClick.AddListener(() => runtime++);
		GameObject copy = Object.Instantiate(prefab);
		copy.GetComponent<Button>().OnPointerClick(null);
		Assert.Equal(0, runtime);
		copy.GetComponent<Button>().onClick.RemoveAllListeners();
		copy.GetComponent<Button>().OnPointerClick(null);
		Assert.Equal(2, copy.GetComponent<Cell>().clicks);
		Assert.Equal(0, prefab.GetComponent<Cell>().clicks);
	}
}
