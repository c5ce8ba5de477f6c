/*
 * Turns a GameObject into a tappable button by hit-testing its BoxCollider each frame against rays
 * from the interface camera, and fires the single stored Action when a press is released over it.
 * For touch input, the press and the release must come from the same finger; for the mouse, a
 * release over the button is enough.
 */
using UnityEngine;

public class ButtonCollider : MonoBehaviour
{	
	public delegate void Action();
	
	private const float SCREEN_RAY_LENGTH = 20.0f;
	
	public Vector3 size = Vector3.one;
	
	private Action action;
	private int touchId = -1;
	private BoxCollider buttonCollider;
	
	/// <summary>
	/// Replaces any earlier receiver, since only one action is held.
	/// </summary>
	public void AddReceiver(Action newAction)
	{
		action = newAction;
	}
	
	/// <summary>
	/// Size is assigned before Start runs, so the collider built in Start picks it up.
	/// </summary>
	public static ButtonCollider AddToObject(GameObject buttonObject, Vector3 size, Action action = null)
	{
		ButtonCollider buttonCollider = buttonObject.AddComponent<ButtonCollider>();
		buttonCollider.size = size;
		buttonCollider.action = action;
		return buttonCollider;
	}
	
	/// <summary>
	/// A float scales all three axes equally, so 2 gives a 2x2x2 box.
	/// </summary>
	public static ButtonCollider AddToObject(GameObject buttonObject, float size = 1f, Action action = null)
	{
		return AddToObject(buttonObject, Vector3.one * size, action);
	}
	
	void Start()
	{
		buttonCollider = GetComponent<BoxCollider>();
		if (buttonCollider == null)
		{
			buttonCollider = gameObject.AddComponent<BoxCollider>();
		}
		buttonCollider.size = size;
	}
	
	void Update()
	{
		for (int i = 0; i < Input.touches.Length; i++)
		{
			if(Input.touches[i].phase == TouchPhase.Began)
			{
				RaycastHit hit;
				// Stops scanning further touches this frame once one lands on the button.
				if(buttonCollider.Raycast(InterfaceCamera.orthoCamera.ScreenPointToRay(Input.touches[i].position), out hit, SCREEN_RAY_LENGTH))
				{
					touchId = Input.touches[i].fingerId;
					break;	
				}
			}
			else if(Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
			{
				RaycastHit hit;
				if(buttonCollider.Raycast(InterfaceCamera.orthoCamera.ScreenPointToRay(Input.touches[i].position), out hit, SCREEN_RAY_LENGTH))
				{			
					// A release by a different finger over the button clears the tracked press
					// without firing.
					if(touchId == Input.touches[i].fingerId && action != null)
					{
						action();
					}
					touchId = -1;
					break;	
				}
				else if(touchId == Input.touches[i].fingerId)
				{
					// The pressing finger was released off the button.
					touchId = -1;
				}
			}
		}
		RaycastHit hit2;
		// A mouse release over the button fires the action regardless of where the press began. A
		// touch is also reported as the mouse, so with touches present only the touch path runs.
		if( Input.touchCount == 0 && Input.GetMouseButtonUp(0))
		{
			if(buttonCollider.Raycast(InterfaceCamera.orthoCamera.ScreenPointToRay(Input.mousePosition), out hit2, SCREEN_RAY_LENGTH) && action != null)
			{
				action();	
			}
		}
	}
}
