/*
 * Settings screen whose buttons toggle sound and music, save the choice and relabel themselves.
 */
using UnityEngine;

public class SettingsInterface : Interface
{
	private Label sound;
	private Label music;
		
	void Start()
	{		
		sound = MainMenuInterface.AddInterfaceButton(transform, new Vector3(0,2,0), "Sound " + (Settings.SoundEnabled ? "on" : "off"), SwitchSound);
		music = MainMenuInterface.AddInterfaceButton(transform, new Vector3(0,0,0), "Music " + (Settings.MusicEnabled ? "on" : "off"), SwitchMusic);
		MainMenuInterface.AddInterfaceButton(transform, new Vector3(0,-2,0), "Back", GoToMainMenu);
	}
	
	public void SwitchSound()
	{
		Settings.SoundEnabled = !Settings.SoundEnabled;
		Settings.Save();
		sound.SetText("Sound " + (Settings.SoundEnabled ? "on" : "off"));
		// The click plays after the toggle, so turning sound off is silent and turning it on is
		// heard, because SoundClip.Play checks the setting at play time.
		SoundEffects.Button.Play();
	}
	
	public void SwitchMusic()
	{
		Settings.MusicEnabled = !Settings.MusicEnabled;
		// The setting is pushed to Music at once, so the track volume changes now rather than on
		// the next load.
		Music.musicEnable = Settings.MusicEnabled;
		Settings.Save();
		music.SetText("Music " + (Settings.MusicEnabled ? "on" : "off"));
		SoundEffects.Button.Play();
	}
	
	public void GoToMainMenu()
	{
		SoundEffects.Button.Play();
		LoadingFader.Show(delegate()
		{
			Interface.OnShow<MainMenuInterface>();
			LoadingFader.Hide();
		});
	}
}
