/*
 * Plays looping background tracks: Awake finds the menu and game music objects and gives each an
 * end action that restarts it. The source last started with inMainThread becomes currentSource,
 * which the static volume and musicEnable controls act on.
 */
using UnityEngine;
using System;

[RequireComponent (typeof (AudioSource))]
[RequireComponent (typeof (AudioListener))]
public class Music : MonoBehaviour
{
	private static float currentSound = 1.0f;
	/// <summary>
	/// Music counts as on while the shared volume is above 0.25. Enabling sets the volume to
	/// MAXIMUM_VOLUME and restarts currentSource if it was silent; disabling sets it to zero.
	/// </summary>
	public static bool musicEnable
	{
		get 
		{ 
			return currentSound > 0.25f;
		}
		set
		{
			if(value != musicEnable)
			{
				if(value)
				{
					if(currentSound < 0.25f && currentSource != null)
					{
						currentSource.volume = MAXIMUM_VOLUME;
						currentSource.Play();
					}
					currentSound = MAXIMUM_VOLUME;
				}
				else
				{
					currentSound = 0.0f;
				}
				if(currentSource != null)
				{
					currentSource.volume = currentSound;
				}
			}
		} 
	}
	public const float MAXIMUM_VOLUME = 0.5f;
	public static AudioSource currentSource;
	public AudioSource source;
	
	private Action action;
	public static Music menu;
	public static Music game;
	public float loopStart = 0;
	
	private bool playing = false;
	private float volume = 0.0f;
	public float needVolume = 0.0f;
	
	void Awake()
	{
		game = GameObject.Find("game_music").GetComponent<Music>();
		menu = GameObject.Find("menu_music").GetComponent<Music>();
		game.SetAction(delegate()
		{
			game.Play(true, -1.0f);	
		});
		menu.SetAction(delegate()
		{
			menu.Play(true, -1.0f);	
		});
		musicEnable = Settings.MusicEnabled;
	}
	
	public static void SetVolume(float volume)
	{
		currentSound = volume;
		if(currentSource != null)
		{
			currentSource.volume = currentSound;
		}
	}
	
	/// <summary>
	/// Does nothing if the source is already playing, and a negative volume means the shared volume
	/// is used.
	/// </summary>
	public AudioSource Play(bool inMainThread = true, float volume = -1)
	{
		if(volume < 0)
		{
			volume = currentSound;
		}
		if (audio != null)
		{
			if(!audio.isPlaying)
			{
				audio.Play();
				playing = true;
				audio.volume = volume;
				if(inMainThread)
				{
					currentSource = audio;
					currentSource.volume = volume;
				}
			}
			return audio;
		}
		return null;
	}
	
	public void Stop()
	{
		if (audio != null && audio.isPlaying)
		{
			audio.Stop();
			playing = false;
		}
	}
	
	public void SetAction(Action newAction)
	{
		action = newAction;
	}
	
	void Update()
	{
		// Playback that stopped on its own fires the end action; Stop clears playing first, so an
		// explicit stop does not restart the track.
		if(!audio.isPlaying && playing == true)
		{
			playing = false;
			if(action != null)
			{
				action();
			}
		}
		if(volume != needVolume && audio != null)
		{
			if(volume > needVolume)
			{
				// Fades at 0.2 per second, so going from 0.5 to 0 takes 2.5 seconds, after which
				// the source is stopped.
				volume -= Time.deltaTime * 0.2f;
				if(volume <= needVolume)
				{
					volume = needVolume;
					if(volume <= 0.0f)
					{
						Stop();
					}
				}
				audio.volume = volume;
			}
			else
			{
				volume += Time.deltaTime * 0.2f;
				if(volume >= needVolume)
				{
					volume = needVolume;
				}
				audio.volume = volume;
			}
		}
	}
}
