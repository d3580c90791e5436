// Stand-in for the engine (UnityEngine): audio clips and sources; there is no sound device.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void PlayDelayed(float delay) => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
