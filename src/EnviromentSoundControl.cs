using UnityEngine;

/// <summary>
/// Plays this object's AudioSource either once at Start, when isloop is set, or on its own again
/// every timeCount seconds.
/// </summary>
public class EnviromentSoundControl : MonoBehaviour
{
    public float timeCount = 20f;
    private float time;
    private AudioSource mAudioSource;
    public bool isloop;
    // Start is called before the first frame update
    void Start()
    {
        this.mAudioSource = GetComponent<AudioSource>();
        if(this.isloop)
            this.mAudioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // When not looping, the first play happens only after timeCount seconds, not at Start.
        if (!isloop) {
            time += Time.deltaTime;
            if (time > timeCount) {
                time = 0;
                this.mAudioSource.Play();
            }
        }
     
    }
}
