/*
 * Keeps a static reference to one instance so other code can play its assigned clips through a
 * single AudioSource.
 */
using UnityEngine;

public class UIAudioManager : MonoBehaviour
{
    public static UIAudioManager mInstance;
    public AudioSource audioSource;

    public AudioClip baseBtn;
    public AudioClip synthesizeSuccess;
    public AudioClip getProp;

    public AudioClip gameWin;
    public AudioClip gameLose;
    public AudioClip gameOver;
    public AudioClip spyWillExposed;

    void Awake()
    {
        // Only the first instance registers, and later ones do not replace it.
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    void OnDestroy()
    {
        // The reference is cleared only if this object owns it.
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlayOneShot(AudioClip clipArg)
    {
        // Unassigned clips are skipped, so playing them does nothing.
        if (clipArg != null)
        {
            audioSource.PlayOneShot(clipArg);
        }
    }
}
