// Stand-in for the Unity engine: audio sources and clips. Nothing is heard: each sound played is
// printed with its clip name and volume.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		private float playTime;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// Starts the clip from its beginning; the line is printed at the end of the frame, with the
		/// volume the source has then.
		/// </summary>
		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			isPlaying = true;
			playTime = 0;
			Engine.startedSources.Add(this);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null)
			{
				Engine.PrintSound(oneShot, volume * volumeScale);
			}
		}

		internal void Tick(float deltaTime)
		{
			if (isPlaying)
			{
				playTime += deltaTime;
				isPlaying = playTime < clip.length;
			}
		}
	}
}
