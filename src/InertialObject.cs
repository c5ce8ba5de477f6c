/*
 * Moves its transform each frame by a stored velocity and rotation, which AddForce and
 * AddRotantion build up after dividing by mass. The static paused flag starts true and halts every
 * instance at once, so nothing moves until another class clears it.
 */
using UnityEngine;

public class InertialObject : MonoBehaviour
{
	private const float maxSpeed = 85.0f;
	public bool needDecreaseInertion = false;

	private Transform thisTransform;

	private Vector3 velocity = Vector3.zero;
	private Quaternion rotationVelocity = Quaternion.identity;

	private float mass = 1.0f;

	public static bool paused = true;
	
	public Vector3 Velocity { get { return velocity; } }

	// Use this for initialization
	void Start ()
	{
		thisTransform = transform;
	}

	public void AddForce(Vector3 force)
	{
		velocity += force * (1.0f / mass);

		// Clamps the speed, not each axis: a velocity of (100, 0, 0) becomes (85, 0, 0).
		if (velocity.sqrMagnitude > maxSpeed*maxSpeed)
		{
			velocity = velocity.normalized * maxSpeed;
		}
	}

	public void AddRotantion(Quaternion rot)
	{
		rotationVelocity *= Quaternion.Lerp (Quaternion.identity, rot, 1.0f / mass);
	}

	// Update is called once per frame
	void Update ()
	{
		if (!paused)
		{
			thisTransform.localPosition += velocity * Time.deltaTime;
			// Each frame applies only part of rotationVelocity, blended from identity by deltaTime
			// × 10.
			thisTransform.localRotation *= Quaternion.Lerp(Quaternion.identity, rotationVelocity, Time.deltaTime * 10.0f);

			if (needDecreaseInertion)
			{
                // With damping on, speed falls about 20% per second and the spin eases back toward
                // identity.
                velocity *= 1 - Time.deltaTime*0.2f;
				rotationVelocity = Quaternion.Lerp(rotationVelocity, Quaternion.identity, Time.deltaTime);
			}
		}
	}
}
