/*
 * Sets the lobby's button and background-music volumes from the saved sound settings when the
 * scene starts. It finds both audio sources by scene path, and music plays at 0.2 rather than full
 * volume when enabled.
 */
using UnityEngine;

public class UILobbyMusicManager : MonoBehaviour {
	
	
	AudioSource ButtonAudioSource;
	AudioSource BGMusicAudioSource;
	
	// Use this for initialization
	void Start () {
		ButtonAudioSource = GameObject.Find("UIAudioManager").GetComponent<AudioSource> ();
		
		// Located by hierarchy path, so the object must sit at LobbySoundDirector/lobbySound.
		BGMusicAudioSource = GameObject.Find("LobbySoundDirector/lobbySound").GetComponent<AudioSource> ();
		
		if (UserdataController.GetSoundFx ()) {
			ButtonAudioSource.volume = 1.0f;
		} else {
			ButtonAudioSource.volume = 0.0f;
		}

		if (UserdataController.GetMusic ()) {
			BGMusicAudioSource.volume = 0.2f;			
		} else {
			BGMusicAudioSource.volume = 0.0f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
