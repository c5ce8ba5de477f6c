/*
 * Animates the field of view of the camera on the same object, with static helpers that reach the
 * last awakened instance.
 */
using UnityEngine;

public class ChangeCameraFOW : MonoBehaviour
{
	public static ChangeCameraFOW instance;
	private Camera controlCamera;
	
	private float currentFow;
	private float needFow;
	
	private float changeTimer = 0;
	private float maxChangeTime = 0.5f;
	
	/// <summary>
	/// Starts from the camera's present FOV; a time of zero leaves the timer at zero, so nothing
	/// changes.
	/// </summary>
	public static void Change(float needFieldOfView, float time = 0.5f)
	{
		if (instance != null && instance.controlCamera != null)
		{
			instance.currentFow = instance.controlCamera.fieldOfView;
			instance.needFow = needFieldOfView;
			instance.maxChangeTime = time;
			instance.changeTimer = time;
		}
	}
	
	/// <summary>
	/// Sets the value at once, but a running Change overwrites it on its next Update.
	/// </summary>
	public static void SetFow(float fieldOfView)
	{
		if (instance != null)
		{
			instance.controlCamera.fieldOfView = fieldOfView;
		}
	}
	
	void Awake()
	{
		instance = this;
		controlCamera = GetComponent<Camera>();
	}
	
	// Use this for initialization
	void Start ()
	{
		if (controlCamera != null)
		{
			currentFow = controlCamera.fieldOfView;
			needFow = controlCamera.fieldOfView;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (changeTimer > 0)
		{
			changeTimer -= Time.deltaTime;
			if (changeTimer < 0)
			{
				changeTimer = 0;
			}
			if (controlCamera != null)
			{
				// t climbs from 0 to 1 as the timer drains: going from 50 to 60 over 0.5 s, after
				// 0.25 s t is 0.5 and the FOV is 55.
				controlCamera.fieldOfView = Mathf.Lerp(currentFow, needFow, 1 - (changeTimer / maxChangeTime));
			}
		}
	}
}
