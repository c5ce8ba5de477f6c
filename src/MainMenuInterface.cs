/*
 * Builds the main menu's three text buttons and runs their actions, each of which plays the button
 * sound first; AddInterfaceButton is reused by the pause and settings screens.
 */
using UnityEngine;

public class MainMenuInterface : Interface
{
	public static Label  AddInterfaceButton( Transform transform, Vector3 position, string text, ButtonCollider.Action action )
	{
		Label gameButton = Label.Create(transform, position, text, 0.10f );
		gameButton.SetColor(Color.white);
		gameButton.gameObject.layer = Interface.INTERFACE_LAYER;
		ButtonCollider.AddToObject(gameButton.gameObject, new Vector3(6,1,1), action );
		// The shadow is a child of the button, so it follows it, and it carries no collider, so
		// only the front label takes taps.
		Label shadowButton = Label.Create(gameButton.transform, new Vector3(0.05f,-0.05f,0.1f), text, 0.10f );
		shadowButton.SetColor( new Color(0,0,0,0.6f));
		shadowButton.gameObject.layer = Interface.INTERFACE_LAYER;
		return gameButton;
	}
	
	void Start()
	{
		Interface.OnShow<MainMenuInterface>();
		Music.menu.Play();
		
		AddInterfaceButton(transform, new Vector3(0,2,0), "New game", NewGame);
		AddInterfaceButton(transform, new Vector3(0,0,0), "Settings", ShowSettingsInterface);
		AddInterfaceButton(transform, new Vector3(0,-2,0), "Exit", Quit);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void NewGame()
	{
		SoundEffects.Button.Play();
		
		LevelController.Life = 200;
		// The scene load and FOV set happen while the fader covers the screen; the FOV is set to
		// 50 before Hide so that the two-second zoom to 60 starts from there.
		LoadingFader.Show(delegate()
		{
			Application.LoadLevel("gamescene");
			ChangeCameraFOW.SetFow(50);
			LoadingFader.Hide(delegate()
			{
				ChangeCameraFOW.Change(60 , 2.0f);
			});
		});
	}
	
	public void ShowSettingsInterface()
	{
		SoundEffects.Button.Play();
		LoadingFader.Show(delegate()
		{
			Interface.OnShow<SettingsInterface>();
			LoadingFader.Hide();
		});
	}
	
	public void Quit()
	{
		SoundEffects.Button.Play();
		Application.Quit();
	}
	
	void OnGUI()
	{
	}	
}
