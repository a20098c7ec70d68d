/*
 * Holds the character's audio clips and two AudioSources. General one-shot effects go through
 * audioSource, while the hit sound has its own source and plays through PlayOneShotBeAttacked.
 */
using UnityEngine;

public class JBAudios : MonoBehaviour
{
    // Background Music
    public AudioSource audioSource;

    public AudioSource audioSourceBeAttacked;

    // Effect
    public AudioClip eat;
    public AudioClip walk, walkGrass, walkSea, walkRiver;
    public AudioClip potion;
    public AudioClip openChest;
    public AudioClip dead;
    public AudioClip hunger;
    public AudioClip heartbeat;

    // Attack
    public AudioClip attackBase;
    public AudioClip attackAxe;
    public AudioClip attackBow;
    public AudioClip attackDagger;
    public AudioClip attackKnife;
    public AudioClip attackShovel;
    public AudioClip attackStick;
    public AudioClip attackSword;
    public AudioClip beAttack;
    public AudioClip electricity;


    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Does nothing when the source or the clip is unassigned, so callers can pass a clip field
    /// that was left empty.
    /// </summary>
    public void PlayOneShot(AudioClip clipArg)
    {
        if (audioSource != null && clipArg != null)
        {
            audioSource.PlayOneShot(clipArg);
        }
    }

    /// <summary>
    /// Always plays the beAttack clip. Only the second source is checked for null.
    /// </summary>
    public void PlayOneShotBeAttacked()
    {
        if (audioSourceBeAttacked != null)
        {
            audioSourceBeAttacked.PlayOneShot(beAttack);
        }
    }
}
