/*
 * Draws the interface camera's bounds as gizmos, in edit mode as well as play mode. A blue
 * rectangle shows the camera's view half-extents and a green square uses the smaller half-extent.
 * Both are centred on this object's local position. Start warns when no camera is assigned or the
 * camera is not orthographic.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InterfaceCameraBorders : MonoBehaviour
{
	public Camera interfaceCamera;

	// Use this for initialization
	void Start()
	{
		if (interfaceCamera == null)
		{
			Debug.LogWarning("need to set up source camera in InterfaceCameraBorders component on " + gameObject.name + " gameObject");
		} else if (interfaceCamera.isOrthoGraphic == false)
		{
			Debug.LogWarning("There must be ortho camera in source in InterfaceCameraBorders component on " + gameObject.name + " gameObject");
		}
	}

	void OnDrawGizmos()
	{
		if (interfaceCamera != null)
		{
			float height = interfaceCamera.orthographicSize;
			// At 1920 × 1080 with size 6, width is 10.67 and scale is 6.
			float width = height / Screen.height * Screen.width;
			float scale = width > height ? height : width;

			Gizmos.color = Color.blue;

            // Offsets use localPosition, so the outline sits at the object's position relative to
            // its parent.
            Gizmos.DrawLine(new Vector3( width,  height) + transform.localPosition, new Vector3( width, -height) + transform.localPosition);
            Gizmos.DrawLine(new Vector3( width, -height) + transform.localPosition, new Vector3(-width, -height) + transform.localPosition);
            Gizmos.DrawLine(new Vector3(-width, -height) + transform.localPosition, new Vector3(-width,  height) + transform.localPosition);
            Gizmos.DrawLine(new Vector3(-width,  height) + transform.localPosition, new Vector3( width,  height) + transform.localPosition);

			Gizmos.color = Color.green;

			Gizmos.DrawLine(new Vector3(scale, scale) + transform.localPosition, new Vector3(scale, -scale) + transform.localPosition);
			Gizmos.DrawLine(new Vector3(scale, -scale) + transform.localPosition, new Vector3(-scale, -scale) + transform.localPosition);
			Gizmos.DrawLine(new Vector3(-scale, -scale) + transform.localPosition, new Vector3(-scale, scale) + transform.localPosition);
			Gizmos.DrawLine(new Vector3(-scale, scale) + transform.localPosition, new Vector3(scale, scale) + transform.localPosition);

		}
	}
}
