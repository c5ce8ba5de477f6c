/*
 * Shows the frames counted in each one-second window in the top-left corner. A second instance
 * removes its own component, so the first one stays alive across scene loads.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{	
	private static FPS instance;
	private float timeA = 0;
	private int fps = 0;
	private int lastFPS = 0;
	public GUIStyle textStyle;
	// Use this for initialization
	void Awake ()
	{
		if(instance != null)
		{
			Destroy(this);
		}
		else
		{
			instance = this;
		}
	}
	
	void Start ()
	{
		timeA = Time.time;
		textStyle.fontSize = 40;
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Time.time - timeA <= 1)
		{
			fps++;
		}
		else
		{
			// Adds one for the frame that closes the window.
			lastFPS = fps + 1;
			timeA = Time.time;
			fps = 0;
		}
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(10, 10, 50, 50), lastFPS.ToString(), textStyle);
	}
}
