/*
 * Turns a collider area into a button that calls a public parameterless method on its owner, found
 * by name through reflection. Start ensures a BoxCollider of the given size exists. Update
 * raycasts touches and the mouse through the interface camera and calls the method on release.
 * TryToFindOwner searches the parent and then the grandparent for an Interface.
 * GetOwnerMethodNames lists the method names the button can call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class InterfaceButton : MonoBehaviour
{
	private const float SCREEN_RAY_LENGTH = 50.0f;

	public MonoBehaviour owner;
	public string controlledMethodName = string.Empty;
	private BoxCollider buttonCollider;

	public Vector3 size = Vector3.one;

	private int touchId = -1;

	public void TryToFindOwner()
	{
		// An owner that is already set is kept. The button needs a parent, and also a grandparent
		// when the parent has no Interface.
		if (owner != null) return;
		if (transform.parent.gameObject.GetComponent<Interface>() != null)
		{
			owner = transform.parent.gameObject.GetComponent<Interface>();
			Debug.Log("owner " + owner.name + " finded");
			return;
		}
		if (transform.parent.parent.gameObject.GetComponent<Interface>() != null)
		{
			owner = transform.parent.parent.gameObject.GetComponent<Interface>();
			Debug.Log("owner " + owner.name + " finded");
			return;
		}
	}

	protected void Register()
	{
		Debug.Log(GetType().Name);
	}

	public string[] GetOwnerMethodNames()
	{
        if (owner != null)
        {
            List<string> names = new List<string>();
            names.Add(string.Empty);
            // GetMethods returns public methods, including inherited ones. The DeclaringType test
            // keeps only those declared on the owner's own type, after an empty first entry.
            // Without an owner the list is just "none".
            MethodInfo[] methods = owner.GetType().GetMethods();
            foreach (MethodInfo m in methods)//System.Reflection
            {
                if (m.GetParameters().Length == 0 && m.DeclaringType == owner.GetType())
                {
                    names.Add(m.Name);
                }
            }
            return names.ToArray();
        }
        return new string[] { "none" };
	}

	public void SetMethodName(string newMethodName)
	{
		controlledMethodName = newMethodName;
	}

	// Use this for initialization
	void Start()
	{
		buttonCollider = GetComponent<BoxCollider>();

		if (buttonCollider == null)
		{
			buttonCollider = gameObject.AddComponent<BoxCollider>();
		}

		buttonCollider.size = size;
	}

	void InvokeAction()
	{
		if (owner != null)
		{
			// An overloaded name makes GetMethod throw AmbiguousMatchException. A method that
			// takes parameters would fail at Invoke, since null is passed as the argument list.
			MethodInfo method = owner.GetType().GetMethod(controlledMethodName);
			if (method != null)
			{
				method.Invoke(owner, null);
			}
            else
			{
                if (controlledMethodName == string.Empty)
                {
                    Debug.LogWarning("Interface button " + name + " action not setted or does not exist in owner object");
                }
                else
                {
                    Debug.LogWarning("Interface button " + name + " action " + controlledMethodName + " does not exist in owner object");
                }
			}
		}
		else
		{
			Debug.LogWarning("Interface button " + name + " owner is null");
		}
	}


	// Update is called once per frame
	void Update()
	{
		RaycastHit hit;

		int i = 0;
		// A touch must begin on the collider to record its fingerId. The action fires only when
		// that same finger ends on the collider. At most one touch is acted on per frame because
		// of the breaks.
		while (i < Input.touches.Length)
		{
			if (Input.touches[i].phase == TouchPhase.Began)
			{
				// The ray reaches 50 units from the interface camera.
				if (buttonCollider.Raycast(InterfaceCamera.orthoCamera.ScreenPointToRay(Input.touches[i].position), out hit, SCREEN_RAY_LENGTH))
				{
					touchId = Input.touches[i].fingerId;
					break;
				}
			}
			else if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
			{
				if (buttonCollider.Raycast(InterfaceCamera.orthoCamera.ScreenPointToRay(Input.touches[i].position), out hit, SCREEN_RAY_LENGTH))
				{
					if (touchId == Input.touches[i].fingerId)
					{
						// ACTION
						InvokeAction();
					}
					// Any finger ending on the button clears the stored press, whether or not it
					// was the pressing finger.
					touchId = -1;

					break;
				}
				else if (touchId == Input.touches[i].fingerId)
				{
					// The pressing finger was released off the button.
					touchId = -1;
				}
			}

			i++;
		}

		// The mouse path fires on release alone and does not need the press to have started on the
		// button. A touch is also reported as the mouse, so with touches present only the touch
		// path runs.
		if (Input.touchCount == 0 && Input.GetMouseButtonUp(0))
		{
			if (buttonCollider.Raycast(InterfaceCamera.orthoCamera.ScreenPointToRay(Input.mousePosition), out hit, SCREEN_RAY_LENGTH))
			{
				InvokeAction();
			}
		}
	}
}
