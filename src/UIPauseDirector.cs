/*
 * Runs the in-game pause menu: the pause button opens it, the Lobby tab lists the room and each
 * role's players, and the Settings tab saves and applies sound, music, view and face-camera
 * choices. While the menu and Lobby tab are both visible, names are rewritten about once a second
 * from JBLocalGlobalInfo and the current Photon room. Quit confirms through UIGameManager's tip
 * dialog.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Awake keeps only the first instance; OnDestroy clears mInstance whichever object is destroyed.
/// </summary>
public class UIPauseDirector : MonoBehaviour
{
	public static UIPauseDirector mInstance;

	public GameObject pauseNode;

	public GameObject lobbyNode;

	public GameObject settingNode;

	public Text roomNameText;
	public Text roomPlayerNumText;
	public Text copNameText;
	public Text robberNameText;
	public Text spyNameText;

	private float deltaTime;

	public Toggle settingMusicToggle;

	public Toggle settingSoundToggle;

    public Toggle settingFaceCamToggle;


	private void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
		}
	}

	private void OnDestroy()
	{
		if (mInstance != null)
		{
			mInstance = null;
		}
	}

	/// <summary>
	/// Role names start empty until the first timed refresh fills them.
	/// </summary>
	void Start()
	{
		if (PhotonNetwork.room != null)
		{
			roomNameText.text = PhotonNetwork.room.name;
			roomPlayerNumText.text = JBLocalGlobalInfo.mInstance.networkPlayerList.Count.ToString() + "/ " + PhotonNetwork.room.maxPlayers.ToString();
		}
		copNameText.text = String.Empty;
		robberNameText.text = String.Empty;
		spyNameText.text = String.Empty;
	}

	void Update()
	{
		RefreshPlayerListTimer();
	}

	public void PauseBtnPressed()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		HeyzapManager.mInstance.ShowInterstitialAd(50);
		HeyzapManager.mInstance.HideBannerAd();

		pauseNode.SetActive(true);
		JBLocalGlobalInfo.mInstance.UpdateNetworkPlayerList(0.5f);
	}

	/// <summary>
	/// Adds BackToLobbyBtnPressed as a listener on the tip's button, so pressing OK leaves through
	/// UIGameManager.QuitBtnPressed.
	/// </summary>
	public void QuitBtnPressed()
	{
		UIGameManager.mInstance.PopGeneralTipNode("Leave the room ?", "OK");
		UIGameManager.mInstance.generalTipBtn.onClick.AddListener(delegate() { BackToLobbyBtnPressed(); });
	}

	public void BackToLobbyBtnPressed()
	{
		UIGameManager.mInstance.QuitBtnPressed();
	}

	public void BackBtnPressed()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		pauseNode.SetActive(false);

		HeyzapManager.mInstance.ShowBannerAd();
	}

	/// <summary>
	/// Both tab toggles call this; only the one turning on acts, and any name other than
	/// Toggle(Lobby) opens settings.
	/// </summary>
	public void MenuToggleValueChanged(Toggle toggle)
	{
		if (toggle.isOn)
		{
			UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

			if (toggle.gameObject.name == "Toggle(Lobby)")
			{
				lobbyNode.SetActive(true);
				settingNode.SetActive(false);
			}
			else
			{
				lobbyNode.SetActive(false);
				settingNode.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Role names are cut to 13 characters, the room name to 14. The spy line shows only once the
	/// spy is reported exposed, and robber names are rebuilt each time, one per line.
	/// </summary>
	public void RefreshPlayerListTimer()
	{
		if (pauseNode.activeSelf && lobbyNode.activeSelf)
		{
			deltaTime += Time.deltaTime;
			if (deltaTime > 1)
			{
				deltaTime = 0;
				copNameText.text = ToolClass.StringLengthLimited(JBLocalGlobalInfo.mInstance.copName, 13);
				if (JBNetworkGlobalInfo.mInstance != null)
				{
					if (JBNetworkGlobalInfo.mInstance.spyHasExposed)
					{
						if (!spyNameText.gameObject.activeSelf)
						{
							spyNameText.gameObject.SetActive(true);
						}
						if (spyNameText.text != JBLocalGlobalInfo.mInstance.spyName)
						{
							spyNameText.text = ToolClass.StringLengthLimited(JBLocalGlobalInfo.mInstance.spyName, 13);
						}
					}
					else
					{
						spyNameText.gameObject.SetActive(false);
					}
				}
				robberNameText.text = String.Empty;
				for (int i = 0; i < JBLocalGlobalInfo.mInstance.robberNamelist.Count; i++)
				{
					robberNameText.text += ToolClass.StringLengthLimited(JBLocalGlobalInfo.mInstance.robberNamelist[i], 13) + "\n";
				}
				if (PhotonNetwork.room != null)
				{
					roomNameText.text = ToolClass.StringLengthLimited(PhotonNetwork.room.name, 14);
					roomPlayerNumText.text = JBLocalGlobalInfo.mInstance.networkPlayerList.Count.ToString() + "/ " + PhotonNetwork.room.maxPlayers.ToString();
				}
			}
		}
	}

	/// <summary>
	/// Setting Toggle.isOn raises its change event when the value differs, so the Setting handlers
	/// may run and save the same value again.
	/// </summary>
	public void InitSettingNode()
	{
		if (UserdataController.GetSoundFx())
		{
			settingSoundToggle.isOn = true;
		}
		else
		{
			settingSoundToggle.isOn = false;
		}

		if (UserdataController.GetMusic())
		{
			settingMusicToggle.isOn = true;
		}
		else
		{
			settingMusicToggle.isOn = false;
		}
		if (UserdataController.GetEveryplaySupport())
		{
			UIGameManager.mInstance.everyplayToggleObj.SetActive(true);
		}
		else
		{
			UIGameManager.mInstance.everyplayToggleObj.SetActive(false);
		}
	}

	public void SettingSoundFxChanged(Toggle toggle)
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (toggle.isOn)
		{
			UserdataController.SetSoundFx(true);
			UIAudioManager.mInstance.audioSource.volume = 1;
		}
		else
		{
			UserdataController.SetSoundFx(false);
			UIAudioManager.mInstance.audioSource.volume = 0;
		}
	}

	/// <summary>
	/// Music volume is set on the local character's audio source, so this needs a local character
	/// in JBRoomLogic.
	/// </summary>
	public void SettingMusicChanged(Toggle toggle)
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (toggle.isOn)
		{
			UserdataController.SetMusic(true);
			JBRoomLogic.mInstance.localCharacter.audioManager.audioSource.volume = 1;
		}
		else
		{
			UserdataController.SetMusic(false);
			JBRoomLogic.mInstance.localCharacter.audioManager.audioSource.volume = 0;
		}
	}

	public void SettingViewChanged(Toggle toggle)
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (toggle.isOn)
		{
			UserdataController.SetFirstView(true);
		}
		else
		{
			UserdataController.SetFirstView(false);
		}
		JBRoomLogic.mInstance.localCharacter.firstPerson = toggle.isOn;
		JBRoomLogic.mInstance.localCharacter.UpdateCharacterView();
	}

    public void SettingEveryplayCamChanged(Toggle toggle)
    {
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        UserdataController.SetFaceCamera(toggle.isOn);
    }
}
