/*
 * Builds the lose screen in Start: two buttons with empty actions show the level and points as
 * text, and a third returns to the menu. Showing the screen unpauses inertial objects. Going back
 * pauses them again once the fade covers the screen.
 */
using UnityEngine;

public class LoseInterface : Interface
{
  	void Start()
	{
	    // The values are read once when Start runs, so later changes are not shown.
	    MainMenuInterface.AddInterfaceButton( transform, new Vector3(  0, 1.5f, 0), "You lose after  " + LevelController.Level.ToString() + "  hyperjump", () => {});
	    MainMenuInterface.AddInterfaceButton( transform, new Vector3(  0, 0.5f, 0), "and gained " + LevelController.Points.ToString() + " points", () => {});
        MainMenuInterface.AddInterfaceButton( transform, new Vector3(  0, -4.5f, 0), "back", GoToMainMenu);
	}

	protected override void OnShow()
	{
		base.OnShow();
		InertialObject.paused = false;
	}

    public void GoToMainMenu()
    {
        SoundEffects.Button.Play();
        LoadingFader.Show(()=>{
            InertialObject.paused = true;
            Application.LoadLevel("mainmenu");
            Interface.OnShow<MainMenuInterface>();
            LoadingFader.Hide();
        });
    }
}
