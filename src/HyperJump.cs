/*
 * Plays the hyperspace effect on its own camera, which stays inactive except during a departure or
 * an arrival. Jump starts a 2.6 s departure that pushes the hero forward, turns on star streaks,
 * fades to black, then pauses physics and loads gamescene behind the loading fader. EndJump,
 * called from Hero.Start, starts the arrival from black with stars. Over 3.6 s it fades in,
 * unpauses with a strong forward push, and widens the view again.
 */
using UnityEngine;

public class HyperJump : MonoBehaviour
{
	private static HyperJump instance;
	private Camera hyperCamera;
	private ParticleSystem stars;
	private MeshSprite sprite;
	private float timer;
	private float startTimer;
	/// <summary>
	/// The instance is set here, so Jump and EndJump do nothing until this Start has run. Physics
	/// stays paused until an arrival releases it.
	/// </summary>
	private void Start()
	{
		instance = this;
		InertialObject.paused = true;
		hyperCamera = GetComponent<Camera>();
		stars = GetComponentInChildren<ParticleSystem>();
		stars.enableEmission = false;
		sprite = MeshSprite.Create(transform, new Vector3(0f, 0f, 10f), new Vector2(40f, 40f), Resources.Load<Material>("Materials/star_fader"));
		sprite.SetColor(new Color(0f, 0f, 0f, 0f));
		gameObject.SetActive(false);
	}
	public static void Jump()
	{
		// A press during the departure or its loading fade does not start another jump.
		if (instance != null && instance.timer <= 0f && !InertialObject.paused)
		{
			instance.gameObject.SetActive(true);
			instance.timer = 2.6f;
			ChangeCameraFOW.Change(40f, 0.6f);
			// Raised at departure so that Game.GenerateEnemies in the next scene spawns two more
			// enemies.
			LevelController.Level++;
		}
	}
	public static void EndJump()
	{
		if (instance != null)
		{
			instance.gameObject.SetActive(true);
			instance.sprite.SetColor(new Color(0f, 0f, 0f, 1f));
			instance.stars.enableEmission = true;
			InertialObject.paused = true;
			instance.startTimer = 3.6f;
			ChangeCameraFOW.SetFow(40f);
		}
	}
	private void Update()
	{
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
			Hero.Instance.GetComponent<InertialObject>().AddForce(Hero.Instance.thisTransform.localRotation * Vector3.forward * 0.1f);
			if (timer < 2f)
			{
				instance.stars.enableEmission = true;
			}
			if (timer < 1f)
			{
				// Fades to black over the last second, for example alpha 0.75 with 0.25 s left.
				sprite.SetColor(new Color(0f, 0f, 0f, 1f - timer));
			}
			if (timer <= 0f)
			{
				InertialObject.paused = true;
				sprite.SetColor(new Color(0f, 0f, 0f, 0f));
				instance.gameObject.SetActive(false);
				LoadingFader.Show(delegate
				{
					// Moved far away before loading, out of the new scene's content
					// until Game.Start repositions it.
					Hero.Instance.thisTransform.localPosition = new Vector3(5000f, 5000f, 5000f);
					Application.LoadLevel("gamescene");
					LoadingFader.Hide(delegate
					{
						ChangeCameraFOW.Change(40f, 2f);
					});
				});
			}
		}
		if (startTimer > 0f)
		{
			startTimer -= Time.deltaTime;
			if (startTimer < 1.5f)
			{
				// Alpha falls from 1 at 1.5 s to 0 at 0.5 s. The pause check makes the unpause and
				// the 15-unit push happen only once, on the first frame below 1.5 s.
				sprite.SetColor(new Color(0f, 0f, 0f, startTimer - 0.5f));
				if (InertialObject.paused)
				{
					InertialObject.paused = false;
					Hero.Instance.GetComponent<InertialObject>().AddForce(Hero.Instance.thisTransform.localRotation * Vector3.forward * 15f);
				}
			}
			if (startTimer <= 1f)
			{
				instance.stars.enableEmission = false;
			}
			if (startTimer <= 0f)
			{
				ChangeCameraFOW.Change(60f, 0.5f);
				instance.gameObject.SetActive(false);
			}
		}
	}
}
