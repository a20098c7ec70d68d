using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the lobby's room list; turning its toggle on makes its room the chosen one.
/// </summary>
public class UIRoomInfoPrefab : MonoBehaviour
{
	public Text mGoCreator;
	public Text mGoRoomName;
	public Text mGoPlayerNumInfo;
	public Text mGoRoomJoinable;

	void Awake()
	{
		GetComponent<Toggle>().onValueChanged.AddListener(OnRoomToggleValueChanged);
	}

	public void OnRoomToggleValueChanged(bool isOn)
	{
		if (isOn)
		{
			UINewLobbyDirector.mInstance.mCurrentSelectRoomName = mGoRoomName.text;
			UINewLobbyDirector.mInstance.UpdateChosenRoomInfo();
		}
	}
}
