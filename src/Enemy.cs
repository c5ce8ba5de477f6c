/*
 * An enemy ship that aims its turrets at the hero, fires bursts from two cannons, and moves by a
 * timed state machine that turns it, thrusts it, or idles. Start builds the visible hull from a
 * prefab, collects the shield, turret, cannon and engine children, and adds the enemy to the
 * compass and to LevelController.EnemyCount. Hit plays shield effects and removes life, and Die
 * runs at zero life. Each frame, Update aims and fires first. It then either finishes a turn or
 * counts down the current action, and ChangeState chooses the next action when the countdown runs
 * out.
 */
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public enum EnemyState
	{
		Idle,
		MoveToHero,
		MoveToStop,
		MoveRandom
	}
	/// <summary>
	/// Pause after each burst of maxFireAmmo shots, counted down in Update.
	/// </summary>
	private const float fullReloadTime = 2f;
	/// <summary>
	/// Compared squared in Update.
	/// </summary>
	private const float maxFireDistance = 70f;
	private InertialObject massObject;
	private SphereCollider shieldCollider;
	/// <summary>
	/// Index of the next shield effect to show, wrapping to 0 after the last one.
	/// </summary>
	private int currentShield;
	private ShieldEffect[] shields;
	private Transform thisTransform;
	private TurretRotator[] rotators;
	/// <summary>
	/// With the default damage of 1, five hits kill the enemy.
	/// </summary>
	private float life = 5f;
	private int currentFiredAmmo;
	private int maxFireAmmo = 10;
	private Vector3 heroDirection = Vector3.zero;
	private float reloadTimer;
	private Cannon[] cannons;
	private EnemyState currentState;
	private float actionTime;
	private EngineController[] engines;
	private GameObject dummy;
	/// <summary>
	/// While true, Update spends rotationTimer turning from fromDirection to needDirection, and the
	/// state machine does not advance.
	/// </summary>
	private bool rotateToNeed = true;
	private Quaternion needDirection = Quaternion.identity;
	private Quaternion fromDirection = Quaternion.identity;
	private float rotationTimer = 0.6f;
	private void Start()
	{
		massObject = gameObject.GetOrCreateComponent<InertialObject>();
		massObject.needDecreaseInertion = true;
		thisTransform = transform;
		shieldCollider = gameObject.AddComponent<SphereCollider>();
		shieldCollider.radius = 2f;
		dummy = (GameObject)Instantiate(Resources.Load("Prefabs/enemy"), Vector3.zero, Quaternion.identity);
		dummy.transform.parent = transform;
		dummy.transform.localPosition = Vector3.zero;
		shields = transform.GetComponentsInChildren<ShieldEffect>(true);
		thisTransform.localRotation = UnityEngine.Random.rotation;
		needDirection = thisTransform.localRotation;
		fromDirection = thisTransform.localRotation;
		rotators = transform.GetComponentsInChildren<TurretRotator>(true);
		cannons = transform.GetComponentsInChildren<Cannon>(true);
		engines = thisTransform.GetComponentsInChildren<EngineController>(true);
		Compass.AddMark(transform, true);
		LevelController.EnemyCount++;
	}
	/// <summary>
	/// Destroy(this) removes only this component after 0.2 s, so the hull stays in the scene as
	/// drifting wreckage with the dead material. Disabling the collider before OnDestroy runs keeps
	/// EnemyCount from being decremented a second time.
	/// </summary>
	private void Die()
	{
		shieldCollider.enabled = false;
		LevelController.EnemyCount--;
		Destroy(this, 0.2f);
		massObject.needDecreaseInertion = false;
		// Clears the flag set in Start and adds a random spin of up to 20 degrees on each axis.
		massObject.AddRotantion(Quaternion.Euler(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f)));
		for (int i = 0; i < 30; i++)
		{
			// Thirty particles spread around the hull, each taking the ship's velocity plus a
			// random offset.
			EmitController.Emit(thisTransform.position + UnityEngine.Random.insideUnitSphere * 1.2f, massObject.Velocity + UnityEngine.Random.insideUnitSphere, UnityEngine.Random.Range(0.3f, 0.5f), UnityEngine.Random.Range(0.1f, 2f));
		}
		foreach (MeshRenderer meshRenderer in dummy.GetComponentsInChildren<MeshRenderer>())
		{
			meshRenderer.sharedMaterial = Resources.Load<Material>("Materials/dead_enemy");
		}
		foreach (ShieldEffect shieldEffect in shields)
		{
			shieldEffect.gameObject.SetActive(false);
		}
		if (UnityEngine.Random.Range(0, 100) < 50)
		{
			SoundEffects.Blow.Play();
		}
		else
		{
			SoundEffects.Blow2.Play();
		}
		Compass.RemoveMark(transform);
		LevelController.Points += 100;
	}
	/// <summary>
	/// Counts the enemy out only if Die has not already done so, for example when the scene unloads
	/// while it is alive.
	/// </summary>
	private void OnDestroy()
	{
		if (shieldCollider != null && shieldCollider.enabled)
		{
			LevelController.EnemyCount--;
		}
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
	/// <summary>
	/// Shields are visual only, and damage is applied whether or not a shield effect plays. The
	/// effect is yawed toward the impact's horizontal direction and pitched by the impact's height
	/// against its horizontal distance, plus 180.
	/// </summary>
	public void Hit(Vector3 collisionPoint, float damage = 1f)
	{
		if (shields != null && currentShield < shields.Length)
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
		life -= damage;
		if (life <= 0f)
		{
			Die();
		}
	}
	private void Update()
	{
		if (InertialObject.paused)
		{
			return;
		}
		// heroDirection keeps the world-frame direction for firing, for ChangeState and for the
		// gizmo, before the next line turns it into the hull's local frame.
		Vector3 toHero = Hero.Instance.thisTransform.localPosition - thisTransform.localPosition;
		Vector3 direction = toHero.normalized;
		heroDirection = direction;
		// Turret angles must be relative to the hull, so the direction is rotated into the enemy's
		// own frame.
		direction = Quaternion.Inverse(thisTransform.localRotation) * direction;
		float angle = Utils.GetAngle(new Vector2(direction.x, direction.z));
		float aimAngle = Utils.GetAngle(new Vector2(new Vector2(direction.x, direction.z).magnitude, direction.y));
		foreach (TurretRotator turretRotator in rotators)
		{
			turretRotator.thisTransform.localEulerAngles = new Vector3(0f, angle - 90f, 0f);
			turretRotator.aimTransform.localEulerAngles = new Vector3(0f, 0f, 90f - aimAngle);
		}
		// While the hero is dead this branch is always taken, so the timer only runs down and the
		// enemy never fires.
		if (reloadTimer > 0f || Hero.Life <= 0)
		{
			reloadTimer -= Time.deltaTime;
		}
		else if (toHero.sqrMagnitude < maxFireDistance * maxFireDistance && cannons != null && cannons.Length == 2)
		{
			// Fires from whichever cannon is closer to the hero.
			Vector3 fromFirstCannon = Hero.Instance.thisTransform.localPosition - cannons[0].transform.position;
			if (fromFirstCannon.sqrMagnitude < (Hero.Instance.thisTransform.localPosition - cannons[1].transform.position).sqrMagnitude)
			{
				if (cannons[0].Fire(heroDirection, gameObject))
				{
					currentFiredAmmo--;
				}
			}
			else if (cannons[1].Fire(heroDirection, gameObject))
			{
				currentFiredAmmo--;
			}
			// currentFiredAmmo starts at 0, so the first attempt only loads ten rounds and starts
			// the 2 s reload. After that, ten successful shots bring it back to 0 and the cycle
			// repeats.
			if (currentFiredAmmo <= 0)
			{
				currentFiredAmmo = maxFireAmmo;
				reloadTimer = fullReloadTime;
			}
		}
		if (rotateToNeed)
		{
			// Because t = rotationTimer / 0.6 falls from 1 to 0, the rotation starts at
			// fromDirection and ends at needDirection. For example, with 0.3 s left the ship is
			// halfway there.
			thisTransform.rotation = Quaternion.Lerp(needDirection, fromDirection, rotationTimer / 0.6f);
			rotationTimer -= Time.deltaTime;
			if (rotationTimer < 0f)
			{
				thisTransform.localRotation = needDirection;
				rotateToNeed = false;
			}
		}
		else
		{
			// The action time only counts down after a turn has finished.
			actionTime -= Time.deltaTime;
			switch (currentState)
			{
			case EnemyState.MoveRandom:
			case EnemyState.MoveToHero:
				// Both moving states thrust straight ahead. Idle adds no force.
				massObject.AddForce(thisTransform.rotation * Vector3.forward * 0.3f);
				UseEngine(EngineController.EngineDirection.Backward, 3f);
				break;
			}
			if (actionTime < 0f)
			{
				ChangeState(toHero);
			}
		}
	}
	/// <summary>
	/// When the hero is dead, the enemy thrusts ahead for 3 s at a time without turning. A hero
	/// farther than 200 units (40000 squared) is always chased. Otherwise there is a 65% chance to
	/// chase, and the rest of the time the enemy alternates between Idle and a random turn.
	/// </summary>
	private void ChangeState(Vector3 diff)
	{
		if (Hero.Life <= 0)
		{
			currentState = EnemyState.MoveRandom;
			actionTime = 3f;
			return;
		}
		if (diff.sqrMagnitude > 40000f || UnityEngine.Random.Range(0, 100) < 65)
		{
			currentState = EnemyState.MoveToHero;
			rotateToNeed = true;
			fromDirection = thisTransform.rotation;
			// The direction to the hero as taken in the last Update.
			needDirection = Quaternion.LookRotation(heroDirection);
			rotationTimer = 0.6f;
			actionTime = UnityEngine.Random.Range(1.2f, 2f);
		}
		else if (currentState == EnemyState.Idle)
		{
			currentState = EnemyState.MoveRandom;
			rotateToNeed = true;
			fromDirection = thisTransform.localRotation;
			needDirection = UnityEngine.Random.rotation;
			rotationTimer = 0.6f;
			actionTime = UnityEngine.Random.Range(0.2f, 1f);
		}
		else
		{
			currentState = EnemyState.Idle;
			actionTime = 2.6f;
		}
	}
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		// heroDirection is normalized, so the line is one unit long.
		Gizmos.DrawLine(transform.position, transform.position + heroDirection);
	}
}
