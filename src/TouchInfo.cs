using UnityEngine;

/// <summary>
/// One of Control's touch slots; positions are in world units around the screen's centre.
/// </summary>
public struct TouchInfo
{
	public int id;
	public TouchState state;
	public Vector2 position;
	public Vector2 previosPosition;
}

public enum TouchState
{
	None,
	Begin,
	Touch,
	End
}
