using UnityEngine;

/// <summary>
/// Copies the camera's rotation rather than aiming at it, so the object stays parallel to the view
/// plane.
/// </summary>
public class LookAtCamera : MonoBehaviour
{
	public Transform targetCameraTransform;
	
	private Transform objectTransform;
	
	// Use this for initialization
	void Start ()
	{
		if (targetCameraTransform == null)
		{
			// MainCamera.Awake must already have set mainCamera.
			targetCameraTransform = MainCamera.mainCamera.transform;
		}
		
		objectTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (targetCameraTransform != null)
		{
			objectTransform.rotation = targetCameraTransform.rotation;
		}
	}
}
