using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a moment, easing back to rest.
/// </summary>
public class StressCamera : MonoBehaviour
{
	private static StressCamera instance;

	private const float stressTime = 0.3f;
	private const float stressPower = 0.2f;

	private float stressTimer;
	private Vector3 shakeOffset = Vector3.zero;

	public static void Stress()
	{
		if (instance != null)
		{
			instance.stressTimer = stressTime;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (stressTimer > 0)
		{
			stressTimer -= Time.deltaTime;
			// The offset shrinks with the timer and is taken back before the next one is added.
			Vector3 offset = stressTimer > 0 ? Random.insideUnitSphere * stressPower * (stressTimer / stressTime) : Vector3.zero;
			transform.localPosition += offset - shakeOffset;
			shakeOffset = offset;
		}
	}
}
