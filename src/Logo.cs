/*
 * Shows a splash until five seconds pass or a key is pressed. It then destroys itself and fades to
 * the main menu scene, showing the menu interface before fading back out.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
    private float timer = 5;

    void Start()
    { 
    }

    private void GoToMainMenu()
    {
        // Zeroing the timer stops the countdown from calling this a second time in the same frame.
        timer = 0;

        Destroy(gameObject);

        LoadingFader.Show(() =>
        {
            Application.LoadLevel("mainmenu");    
            Interface.OnShow<MainMenuInterface>();
            LoadingFader.Hide();
        });
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            GoToMainMenu();
        }

        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                GoToMainMenu();
            }
        }

    }
}
