/*
 * Keeps one orthographic camera for the UI layer across scene loads, creating a child camera if
 * none exists. The camera draws only layer 8, on top and without clearing. Whenever the screen
 * size changes, the camera recomputes CameraSize, the half-extents of its view in world units, and
 * asks every registered Interface to update its state.
 */
using UnityEngine;

public class InterfaceCamera : MonoBehaviour
{
	public static InterfaceCamera instance;

	public const int InterfaceLayer = 8;

	/// <summary>
	/// Uses a 7.68 height until UpdateAspect replaces it with the camera's. With height 6 at 1920 ×
	/// 1080 the value becomes (10.67, 6).
	/// </summary>
	public static Vector2 CameraSize = new Vector2(Screen.width, Screen.height) * (7.68f / Screen.height);
	static float screenSize = Screen.height;

	private int currentWidth;
	private int currentHeight;

	// CAMERA
	public Camera interfaceCamera;

	private float cameraHeight = 6.0f;

	private readonly Vector3 INTERFACE_CAMERA_POSITION = new Vector3(0.0f, 0.0f, -50.0f);

	public static Camera orthoCamera
	{
		get
		{
			if (instance == null)
			{
				Debug.LogWarning("InterfaceCamera not initiated");
				return null;
			}
			return instance.interfaceCamera;
		}
	}

	private void SetCameraParameters()
	{
		interfaceCamera.depth = 10.0f;
		interfaceCamera.isOrthoGraphic = true;
		interfaceCamera.orthographicSize = cameraHeight;
		interfaceCamera.clearFlags = CameraClearFlags.Nothing;
		interfaceCamera.nearClipPlane = 0.2f;
		interfaceCamera.farClipPlane = 100.0f;
		interfaceCamera.cullingMask = (1 << InterfaceLayer);
	}

	void Awake()
	{
		// A later duplicate, such as one from a reloaded scene, destroys itself, and the first
		// instance stays.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;

		interfaceCamera = GetComponentInChildren<Camera>();
		if (interfaceCamera == null)
		{
			GameObject cameraObject = new GameObject("InterfaceCamera");
			cameraObject.transform.parent = transform;
			cameraObject.transform.position = INTERFACE_CAMERA_POSITION;
			interfaceCamera = cameraObject.AddComponent<Camera>();
		}

		SetCameraParameters();
		// Reads back the size just set by SetCameraParameters.
		cameraHeight = interfaceCamera.orthographicSize;
		screenSize = Screen.height;

		DontDestroyOnLoad(gameObject);

		UpdateAspect();
	}

	/// <summary>
	/// Обновялет настройки на устроиве согласно заданному масштабу объектов
	/// </summary>
	public static void UpdateAspect()
	{
		if (instance != null)
		{
			CameraSize = new Vector2(Screen.width, Screen.height) * (instance.cameraHeight / Screen.height);
			screenSize = Screen.height;
			Interface.UpdateInterface();
		}

	}

	void Update()
	{
		// currentWidth starts at 0, so the first Update recomputes the aspect again.
		if (currentWidth != Screen.width || currentHeight != Screen.height)
		{
			currentWidth = Screen.width;
			currentHeight = Screen.height;

			UpdateAspect();
		}
	}

	public Vector2 FindCoords(Vector2 touchPosition)
	{
		// Maps pixels to world units centred on the view. With height 6 at 1080 px, touch (960,
		// 540) gives (10.67, 6) − (10.67, 6) = (0, 0).
		return (cameraHeight * 2f / screenSize) * touchPosition - CameraSize;
	}

}
