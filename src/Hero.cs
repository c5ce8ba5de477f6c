/*
 * The player ship, a singleton that reads keyboard and mouse every frame to drive thrust, roll,
 * turning and cannon fire through its InertialObject. Awake publishes the instance so that
 * Game.Start and each enemy's Update can find it. Start takes the starting life from
 * LevelController and calls HyperJump.EndJump to play the arrival sequence. Hit shows a shield
 * effect, shakes the camera and removes life. Die detaches the camera, plays the explosion and
 * opens the lose interface.
 */
using System;
using UnityEngine;

public class Hero : MonoBehaviour
{
	private static Hero instance;
	private InertialObject massObject;
	private float reloadTimer;
	private int currentCannon;
	private int currentShield;
	private Cannon[] cannons;
	private ShieldEffect[] shields;
	private EngineController[] engines;
	private SphereCollider shieldCollider;
	public Transform thisTransform;
	private float life = 10f;
	private Color ambient = new Color(0.078431375f, 0.078431375f, 0.09803922f, 1f);
	private float ambiendLevel;
	private float currentAmbientLevel;
	/// <summary>
	/// Truncates toward zero, so 0.5 remaining life reads as 0 and enemies treat the hero as dead.
	/// It also reads 0 once the component is destroyed, since a destroyed Unity object compares
	/// equal to null.
	/// </summary>
	public static int Life
	{
		get
		{
			if (instance == null)
			{
				return 0;
			}
			return (int)instance.life;
		}
	}
	public static Hero Instance => instance;
	static Hero()
	{
	}
	/// <summary>
	/// Set in Awake rather than Start so the instance exists before other objects' Start methods
	/// run.
	/// </summary>
	private void Awake()
	{
		instance = this;
		thisTransform = transform;
	}
	private void Start()
	{
		massObject = gameObject.GetOrCreateComponent<InertialObject>();
		massObject.needDecreaseInertion = true;
		cannons = thisTransform.GetComponentsInChildren<Cannon>();
		shields = thisTransform.GetComponentsInChildren<ShieldEffect>(true);
		engines = thisTransform.GetComponentsInChildren<EngineController>(true);
		shieldCollider = gameObject.AddComponent<SphereCollider>();
		shieldCollider.radius = 2f;
		life = LevelController.Life;
		HyperJump.EndJump();
	}
	private void UseEngine(EngineController.EngineDirection engineDirection = EngineController.EngineDirection.Backward, float power = 1f)
	{
		foreach (EngineController engineController in engines)
		{
			if (engineController.Direction == engineDirection)
			{
				engineController.Use(power);
			}
		}
	}
	public void Hit(Vector3 collisionPoint, float damage = 1f)
	{
		if (shields != null)
		{
			if (currentShield < shields.Length)
			{
				Vector3 hitDirection = collisionPoint - transform.position;
				float angle = Utils.GetAngle(new Vector2(hitDirection.x, hitDirection.z));
				shields[currentShield].transform.rotation = Quaternion.Euler(Utils.GetAngle(new Vector2(new Vector2(hitDirection.x, hitDirection.z).magnitude, hitDirection.y)) + 180f, angle, 0f);
				shields[currentShield].ShowEffect();
				currentShield++;
				if (currentShield >= shields.Length)
				{
					currentShield = 0;
				}
			}
			StressCamera.Stress();
		}
		life -= damage;
		if (life <= 0f)
		{
			Die();
		}
	}
	private void Die()
	{
		// Only the Hero component is removed, after 0.2 s, so the hull stays in the scene.
		Destroy(this, 0.2f);
		if (UnityEngine.Random.Range(0, 100) < 50)
		{
			SoundEffects.Blow.Play();
		}
		else
		{
			SoundEffects.Blow2.Play();
		}
		massObject.needDecreaseInertion = false;
		massObject.AddRotantion(Quaternion.Euler(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f)));
		for (int i = 0; i < 30; i++)
		{
			EmitController.Emit(thisTransform.position + UnityEngine.Random.insideUnitSphere * 1.2f, massObject.Velocity + UnityEngine.Random.insideUnitSphere, UnityEngine.Random.Range(0.3f, 0.5f), UnityEngine.Random.Range(0.1f, 2f));
		}
		// Detaching the camera leaves it where it is while the wreck tumbles away.
		MainCamera.mainCamera.transform.parent = null;
		GoToLoseMenu();
	}
	public void GoToLoseMenu()
	{
		Interface.OnShow<LoseInterface>();
	}
	/// <summary>
	/// The target level is 1 when the summed forward components are negative and 0 otherwise. Each
	/// call moves 5% of the way toward it, for example 0, then 0.05, then 0.0975, and it snaps to
	/// the target once within 0.05. That level blends the ambient light between the lighter and
	/// darker grey.
	/// </summary>
	private void ChangeAmbient()
	{
		Vector3 forward = thisTransform.rotation * Vector3.forward;
		if (forward.x + forward.y + forward.z < 0f)
		{
			ambiendLevel = 1f;
		}
		else
		{
			ambiendLevel = 0f;
		}
		if (ambiendLevel != currentAmbientLevel)
		{
			currentAmbientLevel = ambiendLevel * 0.05f + currentAmbientLevel * 0.95f;
			if (Mathf.Abs(currentAmbientLevel - ambiendLevel) < 0.05f)
			{
				currentAmbientLevel = ambiendLevel;
			}
			ambient = Color.Lerp(new Color(0.19607843f, 0.19607843f, 0.21568628f, 1f), new Color(0.078431375f, 0.078431375f, 0.09803922f, 1f), currentAmbientLevel);
			RenderSettings.ambientLight = ambient;
		}
	}
	private void Update()
	{
		// Dead or paused, the ship takes no input.
		if (InertialObject.paused || life <= 0f)
		{
			return;
		}
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
		{
			UseEngine();
			massObject.AddForce(thisTransform.localRotation * Vector3.forward * 0.8f);
		}
		if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
		{
			UseEngine(EngineController.EngineDirection.Forward);
			massObject.AddForce(thisTransform.localRotation * Vector3.back * 0.8f);
		}
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
		{
			// Moving left fires the Right engines at half power, and moving right fires the Left
			// ones, with a weaker force than forward or back.
			UseEngine(EngineController.EngineDirection.Right, 0.5f);
			massObject.AddForce(thisTransform.localRotation * Vector3.left * 0.3f);
		}
		if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			UseEngine(EngineController.EngineDirection.Left, 0.5f);
			massObject.AddForce(thisTransform.localRotation * Vector3.right * 0.3f);
		}
		if (Input.GetKey(KeyCode.Q))
		{
			// Q and E roll by half a degree per frame.
			massObject.AddRotantion(Quaternion.Euler(new Vector3(0f, 0f, 0.5f)));
		}
		if (Input.GetKey(KeyCode.E))
		{
			massObject.AddRotantion(Quaternion.Euler(new Vector3(0f, 0f, -0.5f)));
		}
		float mouseY = Input.GetAxis("Mouse Y");
		float mouseX = Input.GetAxis("Mouse X");
		// Mouse movement turns the ship directly, at twice the axis value, with vertical movement
		// inverted into pitch.
		thisTransform.localRotation *= Quaternion.Euler(new Vector3(mouseY * -2f, mouseX * 2f, 0f));
		if (Input.GetMouseButton(0))
		{
			// The reload timer only runs down while the button is held, so letting go freezes any
			// remaining delay.
			if (reloadTimer > 0f)
			{
				reloadTimer -= Time.deltaTime;
			}
			else if (currentCannon < cannons.Length && cannons[currentCannon].Fire(gameObject, massObject))
			{
				currentCannon++;
				if (currentCannon >= cannons.Length)
				{
					currentCannon = 0;
				}
				reloadTimer = 0.1f;
			}
		}
	}
}
