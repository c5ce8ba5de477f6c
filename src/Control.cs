/*
 * Gathers touch or mouse input into a fixed pool of slots in world coordinates centred on the
 * screen, for other scripts to read through static fields. Each Update first frees slots that
 * ended last frame, then routes this frame's events by finger id to AddTouch, UpdateTouch or
 * EndTouch, and finally gathers the occupied slots into activeTouches. On desktop the left mouse
 * button acts as finger 0, and holding Left Control adds a finger 1 at screen centre.
 */
using UnityEngine;

public class Control : MonoBehaviour
{
	public static float cameraHeight = 6;
	public static TouchInfo[] touches;
	
	public static int touchCount = 8;
	public static int activeTouchCount = 0;
	
	public static TouchInfo[] activeTouches = new TouchInfo[4];
	
	private static bool useTouchControl = false;
	
	public static Vector2 worldSpace = new Vector2(Screen.width, Screen.height) * ( cameraHeight / Screen.height);
	
	private static float screenSize = Screen.height;
	private static Vector2 screen = new Vector2(Screen.width, Screen.height);
	
	public static Vector2 mousePosition;
	
	private void Awake()
	{
		
		screenSize = Screen.height;
		worldSpace = new Vector2(Screen.width, Screen.height) * ( cameraHeight / Screen.height);
		screen = new Vector2(Screen.width, Screen.height);
		
		// A slot with id -1 is free, and AddTouch claims the first such slot.
		touches = new TouchInfo[touchCount];
		for (int i = 0; i < touchCount;i++)
		{
			touches[i].id = -1;
		}
		
		useTouchControl = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player;
	}
	
	/// <summary>
	/// Fills activeTouches in slot order and stops at its length of four, so a fifth live slot is
	/// left out; entries past activeTouchCount keep values from earlier frames.
	/// </summary>
	private void FindActiveTouches()
	{
		activeTouchCount = 0;
		for (int i = 0; i < touchCount; i++)
		{
			if (touches[i].id >= 0)
			{
				activeTouches[activeTouchCount] = touches[i];
				activeTouchCount++;
				if (activeTouchCount >= activeTouches.Length)
				{
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Scales pixels so the screen height spans twice cameraHeight, and centres the origin: on
	/// 800x600 with height 6, worldSpace is (8,6), so (400,300) maps to (0,0) and (0,0) maps to
	/// (-8,-6).
	/// </summary>
	private Vector2 FindCoords(Vector2 touchPosition)
	{
		return cameraHeight * 2.0f / screenSize * touchPosition - worldSpace;
	}
	
	/// <summary>
	/// Slots ended during the previous Update are freed here, so the End state stays visible to
	/// readers for exactly one frame.
	/// </summary>
	private void ClearTouches()
	{
		for (int i = 0; i < touchCount; i++)
		{
			if (touches[i].state == TouchState.End)
			{
				touches[i].id = -1;
				touches[i].state = TouchState.None;
			}
		}
	}
	
	/// <summary>
	/// When all eight slots are taken, the new touch is dropped.
	/// </summary>
	private void AddTouch(int id, Vector2 position)
	{
		for (int i = 0; i < touchCount; i++)
		{
			if(touches[i].id == -1)
			{
				touches[i].id = id;
				touches[i].state = TouchState.Begin;
				touches[i].position = FindCoords(position);
				touches[i].previosPosition = FindCoords(position);
				break;
			}
		}
	}
	
	private void UpdateTouch(int id, Vector2 position)
	{
		for (int i = 0; i < touchCount; i++)
		{
			if(touches[i].id == id)
			{
				touches[i].state = TouchState.Touch;
				touches[i].previosPosition = touches[i].position;
				touches[i].position = FindCoords(position);
				break;
			}
		}
	}
	
	private void EndTouch(int id, Vector2 position)
	{
		for (int i = 0; i < touchCount; i++)
		{
			if(touches[i].id == id)
			{
				touches[i].state = TouchState.End;
				touches[i].previosPosition = touches[i].position;
				touches[i].position = FindCoords(position);				
				break;
			}
		}
	}
	
	private static TouchState ctrlState = TouchState.None;
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		ClearTouches();
		
		if (useTouchControl && Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				
				switch (Input.touches[i].phase)
				{
				case TouchPhase.Began:
					AddTouch(Input.touches[i].fingerId, Input.touches[i].position);
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					UpdateTouch(Input.touches[i].fingerId, Input.touches[i].position);
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					EndTouch(Input.touches[i].fingerId, Input.touches[i].position);
					break;
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				AddTouch(0, Input.mousePosition);
			}
			else if(Input.GetMouseButtonUp(0))
			{
				EndTouch(0, Input.mousePosition);	
			}
			else if(Input.GetMouseButton(0))
			{
				UpdateTouch(0, Input.mousePosition);
			}
			
			//double touch
			if (Input.GetKey(KeyCode.LeftControl))
			{
				// The Ctrl key walks ctrlState through Begin, Touch, End and back to None, one
				// step per frame, mirroring a real touch's lifecycle for id 1.
				if (ctrlState == TouchState.Begin)
				{
					ctrlState = TouchState.Touch;
					UpdateTouch(1, screen * 0.5f);
				}
				else if (ctrlState == TouchState.None)
				{
					ctrlState = TouchState.Begin;
					AddTouch(1, screen * 0.5f);
				}
			}
			else
			{
				if (ctrlState == TouchState.Touch || ctrlState == TouchState.Begin)
				{
					ctrlState = TouchState.End;
					EndTouch(1, screen * 0.5f);
				}
				else if (ctrlState == TouchState.End)
				{
					ctrlState = TouchState.None;
				}
			}
		}
		
		FindActiveTouches();
	}
}
