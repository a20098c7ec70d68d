/*
 * Plays looping background music and button sounds on two AudioSources. In Start it sets their
 * volumes and three toggles from settings read through UserdataController. A static reference lets
 * other code reach the button sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIAudios : MonoBehaviour {

    public static UIAudios mInstance;

    public AudioClip bgmClip;
    public AudioClip UIClip_button;

    public AudioSource audioSource_bgm;
    public AudioSource audioSource_UI;

    public Toggle toggle_bgm;
    public Toggle toggle_UI;
    public Toggle toggle_View;

    // Use this for initialization
    void Awake ()
    {
        // Each Awake overwrites the reference, so the last instance to wake wins.
        mInstance = this;
	}

    public void UIAudioButton()
    {
        audioSource_UI.PlayOneShot(UIClip_button);
    }

    void Init()
    {
        bool music = UserdataController.GetMusic();
        bool soundFx = UserdataController.GetSoundFx();
        bool firstView = UserdataController.GetFirstView();
        audioSource_bgm.clip = bgmClip;
        // Music always starts, and the off setting only mutes it with volume 0.
        audioSource_bgm.Play();
        audioSource_bgm.loop = true;
        // Setting isOn can fire the toggle's change listeners when the value differs.
        toggle_bgm.isOn = music;
        if (music)
        {
            audioSource_bgm.volume = 1;
        }
        else
        {
            audioSource_bgm.volume = 0;
        }

        toggle_UI.isOn = soundFx;
        if (soundFx)
        {
            audioSource_UI.volume = 1;
        }
        else
        {
            audioSource_UI.volume = 0;
        }

        // The first-view setting only sets this toggle and changes no audio.
        toggle_View.isOn = firstView;
    }

    // Use this for initialization
    void Start ()
    {
        Init();
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

}
