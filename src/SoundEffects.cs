/*
 * Loads the game's sound clips from Resources into static SoundClip handles that other scripts
 * play. A newly started instance destroys the previous one's object and then persists across
 * scenes.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundEffects : MonoBehaviour
{
	public static SoundEffects instance;
	
	public class SoundClip
	{
		private AudioClip clip;
		/// <summary>
		/// This field is static, so every SoundClip shares the source passed to the latest
		/// constructor; here all of them receive the same component.
		/// </summary>
		private static AudioSource source;
		
		public SoundClip(AudioClip audioClip, AudioSource audioSource)
		{
			clip = audioClip;
			source = audioSource;
		}
		
		public AudioSource audioSource
		{
			get
			{
				return source;
			}
		}
		
		/// <summary>
		/// Swaps the source's clip and volume and ignores the sound setting, playing only when the
		/// source is enabled.
		/// </summary>
		public void PlayThread(float scale = 1.0f)
		{
			source.clip = clip;
			source.volume = scale;
			if(source.enabled)
			{
				source.Play();
			}
		}
		
		public void Play(float scale = 1.0f)
		{
			if(Settings.SoundEnabled)
			{
				// PlayOneShot lets clips overlap on one source.
				source.PlayOneShot(clip, scale);
			}
		}
	}
	
	public static SoundClip Button;
	public static SoundClip Move;
	public static SoundClip Switch;
	public static SoundClip Laser;
	public static SoundClip Blow;
	public static SoundClip Blow2;
	public static SoundClip Jump;
	
	private static AudioSource source;
	
	void Start()
	{
		if(instance != null)
		{
			Destroy(instance.gameObject);
		}
		instance = this;
		Laser = new SoundClip(Resources.Load("Sounds/laser_2") as AudioClip, GetComponent<AudioSource>());
		Blow = new SoundClip(Resources.Load("Sounds/blow") as AudioClip, GetComponent<AudioSource>());
		Blow2 = new SoundClip(Resources.Load("Sounds/blow_2") as AudioClip, GetComponent<AudioSource>());
		Jump = new SoundClip(Resources.Load("Sounds/jump") as AudioClip, GetComponent<AudioSource>());
		Button = new SoundClip(Resources.Load("Sounds/button") as AudioClip, GetComponent<AudioSource>());
		DontDestroyOnLoad(gameObject);
	}
}
