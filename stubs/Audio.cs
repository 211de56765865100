// Stand-in for Unity's audio: AudioSource and AudioClip. There is no sound device: clip and volume
// are only remembered, Play and PlayOneShot make no sound.
namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		float vol = 1f;
		public float volume { get { return vol; } set { vol = value < 0 ? 0 : value > 1 ? 1 : value; } }
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}
}
