// Stand-in for Unity's audio (the engine is not on this machine): nothing is heard; an AudioSource keeps
// what is set and whether it was told to play, and an AudioClip is a blank asset (art is missing here).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float maxDistance = 500f;
		[System.NonSerialized] bool m_Playing;

		/// <summary>Only while its object is active and it is enabled, as a disabled source is silent.</summary>
		public bool isPlaying { get { return m_Playing && clip != null && isActiveAndEnabled; } }
		/// <summary>Stand-in's own (not Unity API): the clip the last PlayOneShot was given, so tests can see what sounded.</summary>
		[field: System.NonSerialized] public AudioClip lastOneShot { get; private set; }

		public void Play() { m_Playing = true; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}
}
