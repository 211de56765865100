// Stand-in for Unity's audio: AudioSource and AudioClip. There is no sound device: clip and volume
// are only remembered, Play makes no sound, and PlayOneShot only remembers its last clip and volume.
namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		float vol = 1f;
		public float volume { get { return vol; } set { vol = value < 0 ? 0 : value > 1 ? 1 : value; } }
		// Not Unity's: what the last PlayOneShot played, and at which volume.
		public AudioClip oneShotClip { get; private set; }
		public float oneShotVolume { get; private set; }
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { oneShotClip = clip; oneShotVolume = volumeScale; }
	}
}
