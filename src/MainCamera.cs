/*
 * Publishes the camera as a static and keeps size, half the visible width and height in world
 * units, current whenever the resolution changes.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
[ExecuteInEditMode]
public class MainCamera : MonoBehaviour {
	
	public static Camera mainCamera;
	public static Vector2 size;
	 
	void Awake()
	{
		mainCamera = camera;
		UpdateAspect();
	}
	
	public static void UpdateAspect()
	{
		if (mainCamera != null)
		{
			// For example, 1920x1080 with orthographicSize 5 gives about (8.89, 5).
			size = new Vector2(Screen.width, Screen.height) * (mainCamera.orthographicSize / Screen.height);
		}
	}
	
	private int currentWidth;
	private int currentHeight;
	
	void Update()
	{
		if (currentWidth != Screen.width || currentHeight != Screen.height)
		{
			currentWidth = Screen.width;
			currentHeight = Screen.height;
			UpdateAspect();
		}
	}
	
	
}
