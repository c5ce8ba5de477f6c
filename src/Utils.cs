using UnityEngine;

public static class Utils
{
	public static T Create<T>(string name) where T : Component
	{
		return Create<T>(null, Vector3.zero, name);
	}

	/// <summary>
	/// A new object under parent at the local position, with T added once it is placed.
	/// </summary>
	public static T Create<T>(Transform parent, Vector3 position, string name) where T : Component
	{
		GameObject gameObject = CreateGameObject(parent, name);
		gameObject.transform.localPosition = position;
		return gameObject.AddComponent<T>();
	}

	public static GameObject CreateGameObject(Transform parent, string name)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		return gameObject;
	}

	public static T GetOrCreateComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		if (component == null)
		{
			component = gameObject.AddComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// Direction in degrees, 0 to 360 clockwise from up: (1, 0) gives 90, (0, -1) gives 180.
	/// </summary>
	public static float GetAngle(Vector2 direction)
	{
		float angle = Vector3.Angle(direction, Vector2.up);
		if (direction.x < 0.0f)
		{
			angle = 360.0f - angle;
		}
		return angle;
	}
}
