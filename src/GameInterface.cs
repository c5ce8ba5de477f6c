/*
 * Drives the in-game HUD. Start makes this the shown interface, starts the game music and maps
 * three child labels. While shown, the cursor is locked and the shared InertialObject pause flag
 * is cleared; hiding reverses both. Each frame, H triggers a hyperjump once no enemies remain and
 * Escape opens the pause menu. The enemy and life labels are rewritten only when their values
 * change, and once the enemy count reaches zero a ready label blinks.
 */
using UnityEngine;

public class GameInterface : Interface
{
	private static GameInterface instance;

	private Label enemyLabel;
	private Label lifeLabel;
	private Label readyToGoLabel;

	private int prevEnemy;
	private int prevLife;

    private float blinkTime = 1.2f;
    private int blinkCount = 8;

    public static void ShowPauseMenu()
    {
        Interface.OnShow<PauseInterface>();
    }

	private static Label MapLabel(Transform parent, string labelName)
	{
		// Returns null when no child has that name or the child has no Label.
		Transform child = parent.FindChild(labelName);
		if (child != null)
		{
			return child.gameObject.GetComponent<Label>();
		}
		return null;
	}

	// Use this for initialization
	void Start()
	{
		instance = this;
        Interface.OnShow<GameInterface>();
        Music.game.Play();

		enemyLabel = MapLabel(transform, "enemy_label");
		readyToGoLabel = MapLabel(transform, "hyper_jump");
		lifeLabel = MapLabel(transform, "life_label");

        // The ready label stays hidden until the blink sequence below shows it.
        readyToGoLabel.gameObject.SetActive(false);

	}

	protected override void OnShow()
	{
		Screen.lockCursor = true;
		InertialObject.paused = false;
        ChangeCameraFOW.Change(60.0f, 0.5f);
		base.OnShow();
	}

	protected override void OnHide()
	{
		Screen.lockCursor = false;
		InertialObject.paused = true;
		base.OnHide();
	}

	// Update is called once per frame
	void Update()
	{
		Input.compositionCursorPos = new Vector2(0.5f, 0.5f);

		if (Input.GetKeyUp(KeyCode.H) && LevelController.EnemyCount <= 0)
		{
            LevelController.Life = Hero.Life;

            HyperJump.Jump();
		}

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			ShowPauseMenu();
        }

		// prevEnemy starts at 0, so the label is first written when the count differs from 0;
		// prevLife works the same way.
		if (prevEnemy != LevelController.EnemyCount)
		{
			if (enemyLabel != null)
			{
				enemyLabel.SetText(LevelController.EnemyCount.ToString());
			}
			prevEnemy = LevelController.EnemyCount;
		}

		if (prevLife != Hero.Life)
		{
			if (lifeLabel != null)
			{
				lifeLabel.SetText(Hero.Life.ToString());
			}
			prevLife = Hero.Life;
		}


		if(LevelController.EnemyCount == 0)
		{
            // Trace after a reset: the first toggle comes 2.5 s after the count hits zero (1.2 s
            // on the first level), then one every 0.8 s. Counts 7, 5, 3 and 1 hide the label; 6,
            // 4, 2 and 0 show it and play the jump sound. At 0 the label stays visible with the
            // key prompt.
            if (blinkCount > 0)
            {
                blinkTime -= Time.deltaTime;
                if (blinkTime < 0)
                {
                    blinkCount--;
                    blinkTime = 0.8f;
                    readyToGoLabel.gameObject.SetActive(blinkCount%2 == 0);
                    readyToGoLabel.SetText("Hyperjump ready");
                    if (blinkCount % 2 == 0)
                        SoundEffects.Jump.Play();

                    if(blinkCount == 0)
                    {
                        readyToGoLabel.SetText("Press <H> to jump");
                    }
                }
            }
		}
		else
		{
            // Any nonzero count rearms the sequence, so it replays the next time the count reaches
            // zero.
            blinkCount = 8;
            blinkTime = 2.5f;
		}
	}
}
