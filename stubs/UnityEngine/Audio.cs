// Plain stand-in for the Unity engine, not the engine: audio holders. Nothing sounds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		bool m_paused;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			m_paused = false;
		}

		public void Stop()
		{
			isPlaying = false;
			m_paused = false;
		}

		public void Pause()
		{
			m_paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying = isPlaying || m_paused;
			m_paused = false;
		}

		/// <summary>
		/// An empty body: nothing plays, whereas Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}
}
