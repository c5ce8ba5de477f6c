/*
 * Repositions and rescales a UI element whenever the screen size changes. It starts from the local
 * position captured in Start and uses the link mode to anchor the element to an edge or scale it
 * with the view. baseSize 6 is the reference half-size that anchored offsets are measured against.
 * On Android, every element also quits the application when Escape (the Back key) is pressed.
 */
using UnityEngine;

public class InterfaceElement : MonoBehaviour
{
	[SerializeField]
	private Vector3 pivot;
	[SerializeField]
	public ElementLink link = ElementLink.Absolute;
	const float baseSize = 6;

	int screenWidth;
	int screenHeight;

	Vector3 absolutePosition;

	// Use this for initialization
	void Start()
	{
		// Captured once, so later edits to localPosition are overwritten on the next resize.
		absolutePosition = transform.localPosition;
		screenWidth = Screen.width;
		screenHeight = Screen.height;

		UpdateObjectPosition();
	}

	private void UpdateObjectPosition()
	{
		if(InterfaceCamera.orthoCamera == null)
		{
			Debug.LogWarning("need to set up interface camera");
			return;
		}

		// calculate new camera size
		Vector2 cameraSize = new Vector2( 
			InterfaceCamera.orthoCamera.orthographicSize / screenHeight * screenWidth, 
			InterfaceCamera.orthoCamera.orthographicSize);
		// Portrait screens shrink the element by the aspect ratio, for example 720 × 1280 gives
		// 0.5625; landscape keeps a scale of 1.
		float scaleValue = (float)screenWidth / screenHeight;

		// calculate scales
		if (scaleValue < 1)
		{
			transform.localScale = Vector3.one * scaleValue; 
		}
		else
		{
			scaleValue = 1;
			transform.localScale = Vector3.one * scaleValue; 
		}

		switch (link)
		{
			case ElementLink.Absolute:
				{
					transform.localPosition = new Vector3(absolutePosition.x * scaleValue, absolutePosition.y * scaleValue, absolutePosition.z);
				} break;
	
			case ElementLink.Top:
				{
					// Keeps the offset from the reference top edge. Landscape with size 6 leaves y
					// unchanged. In portrait 720 × 1280, y = 5 becomes 6 + (−1 × 0.5625) = 5.4375.
					transform.localPosition = new Vector3(absolutePosition.x * scaleValue, cameraSize.y + (-baseSize + absolutePosition.y) * scaleValue, absolutePosition.z);
				} break;
	
			case ElementLink.Bottom:
				{
					transform.localPosition = new Vector3(absolutePosition.x * scaleValue, -cameraSize.y + (baseSize + absolutePosition.y) * scaleValue, absolutePosition.z);
				} break;
	
			case ElementLink.Left:
				{
					// At 1920 × 1080 with size 6, cameraSize.x is 10.67, so x = −5 maps to −10.67
					// + 1 = −9.67.
					transform.localPosition = new Vector3(-cameraSize.x + (absolutePosition.x + baseSize)  * scaleValue, absolutePosition.y * scaleValue, absolutePosition.z);
				} break;
	
			case ElementLink.Right:
				{
					transform.localPosition = new Vector3(cameraSize.x + (absolutePosition.x - baseSize)  * scaleValue, absolutePosition.y * scaleValue, absolutePosition.z);
				} break;

			case ElementLink.Proportional:
				{
					// Places the element at the same fraction of the current half-extents that its
					// position is of baseSize; the local scale is still set above.
					transform.localPosition = new Vector3(absolutePosition.x / baseSize * cameraSize.x, absolutePosition.y / baseSize * cameraSize.y, absolutePosition.z);
				} break;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (screenWidth != Screen.width || screenHeight != Screen.height)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;

			UpdateObjectPosition();
		}

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

	}
}
