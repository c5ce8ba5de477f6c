/*
 * Pause screen with resume and main menu buttons; showing it zooms the camera to FOV 50, and
 * pressing Escape resumes.
 */
using UnityEngine;

public class PauseInterface : Interface
{
	void Start()
	{
		MainMenuInterface.AddInterfaceButton(transform, new Vector3(0, 1, 0), "resume", ResumeGame);
		MainMenuInterface.AddInterfaceButton(transform, new Vector3(0, -1, 0), "main menu", GoToMainMenu);
	}
	
	protected override void OnShow ()
	{
		ChangeCameraFOW.Change(50,0.5f);
		base.OnShow ();
	}
	
	public void ResumeGame()
	{
		SoundEffects.Button.Play();
		Interface.OnShow<GameInterface>();
	}
	
	public void GoToMainMenu()
	{
		SoundEffects.Button.Play();
		LoadingFader.Show(delegate()
		{
			// Loading the scene and showing the menu both run under the fader, so the switch is
			// hidden.
			Application.LoadLevel("mainmenu");
			Interface.OnShow<MainMenuInterface>();
			LoadingFader.Hide();
		});
	}
	
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			ResumeGame();
		}
	}
}
