/*
 * Awake caches this object's transform and its child named "turret_cannon", replacing any values
 * assigned in the inspector.
 */
using UnityEngine;

public class TurretRotator : MonoBehaviour
{
	public Transform thisTransform;
	public Transform aimTransform;

	// Use this for initialization
	void Awake ()
	{
		thisTransform = transform;
		aimTransform = gameObject.transform.FindChild("turret_cannon");
	}
}
