/*
 * Base class for screens, keeping one instance per type in a static dictionary. Create builds an
 * instance on demand, and scene-placed instances register themselves in Awake. A ten-slot stack
 * records which screen is shown at each level. OnShow<T> hides every level from the target up,
 * then places and shows T. Subclasses extend the virtual OnShow and OnHide hooks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Interface : MonoBehaviour
{
	public const int INTERFACE_LAYER = 8;

	private static Dictionary<Type, Interface> hierarchy = new Dictionary<Type, Interface>();
	private static Interface[] stack = new Interface[10];

    public int interfaceLevel = 0;

	/// <summary>
	/// Uses a 10 × 10 grid in the centred square of the screen. At 1920 × 1080, startX is 420 and a
	/// cell is 108 px, so QuadRect(1, 2) gives (528, 216, 108, 108).
	/// </summary>
	public Rect QuadRect(float x, float y, float w = 1.0f, float h = 1.0f)
	{
		float startX, cellSize;
		if (Screen.width > Screen.height)
		{
			startX = (Screen.width - Screen.height) / 2f;
			cellSize = Screen.height / 10.0f;

			return new Rect(startX + x * cellSize, y * cellSize, w * cellSize, h * cellSize);
		}
		else
		{
			float startY = (Screen.height - Screen.width) / 2f;
			float portraitCellSize = Screen.width / 10.0f;

			return new Rect(x * portraitCellSize, startY + y * portraitCellSize, w * portraitCellSize, h * portraitCellSize);
		}
	}

	/// <summary>
	/// The new object is left inactive until OnShow activates it.
	/// </summary>
	public static T Create<T>(int interfaceLevel = 0) where T : Interface
	{
		if (hierarchy.ContainsKey(typeof(T)))
		{
			return (T)hierarchy[typeof(T)];
		}

		GameObject interfaceObject = new GameObject();
		interfaceObject.transform.position = Vector3.zero;
		interfaceObject.name = typeof(T).Name;
		T comp = interfaceObject.AddComponent<T>();

		// AddComponent runs Awake at once, and Awake has already registered the component, so this
		// check avoids a duplicate-key exception.
		if (!hierarchy.ContainsKey(typeof(T)))
		{
			hierarchy.Add(typeof(T), comp);
		}

		comp.interfaceLevel = interfaceLevel;
		comp.Init();
		interfaceObject.SetActive(false);

		return comp;
	}

	public static void OnShow<T>(int needLevel = -1) where T : Interface
	{
		if (hierarchy.ContainsKey(typeof(T)))
		{
			// A negative needLevel means the instance's own interfaceLevel; either way the level
			// must be 0 to 9, or the stack indexing throws.
			int interfaceLevel = needLevel;
			if (interfaceLevel < 0)
			{
				interfaceLevel = hierarchy[typeof(T)].interfaceLevel;
			}

			if (stack[interfaceLevel] == hierarchy[typeof(T)]) return;//already shown

			// Hides and clears every level from this one up before placing the new one.
			HideLevel(interfaceLevel);

			stack[interfaceLevel] = hierarchy[typeof(T)];
			stack[interfaceLevel].OnShow();
		}
		else
		{
			// After Create the type is registered, so the recursive call takes the first branch.
			Create<T>();
			OnShow<T>(needLevel);
		}
	}

	/// <summary>
	/// Levels are hidden from the top down, and only occupied slots get OnHide.
	/// </summary>
	public static void HideLevel(int fromLevel = 0)
	{
		for (int i = stack.Length-1; i >= fromLevel; i--)
		{
			if (stack[i] != null)
			{
				stack[i].OnHide();
				stack[i] = null;
			}
		}
	}

	/// <summary>
	/// Clears slots from fromLevel + 1 upward and leaves fromLevel itself; no OnHide is called, so
	/// those objects keep their active state.
	/// </summary>
	public static void ClearLevelStack(int fromLevel = 1)
	{
		for (int i = fromLevel+1; i < stack.Length; i++)
			stack[i] = null;
	}


    public static void UpdateInterface()
    {
        if (hierarchy != null)
        {
            foreach (Interface inter in hierarchy.Values)
            {
                inter.UpdateState();
            }
        }
    }

    protected virtual void Awake()
    {
        // The first instance of a type wins, and later ones are not recorded.
        if (!hierarchy.ContainsKey(GetType()))
            hierarchy.Add(GetType(), this);
    }

    protected virtual void Init()
    {
        Debug.Log(GetType().Name);
    }

    protected virtual void OnShow()
    {
        gameObject.SetActive(true);
    }

    protected virtual void OnHide()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnDestroy()
    {
        // Dropping the entry makes the next OnShow<T> or Create<T> build a fresh object.
        hierarchy.Remove(GetType());
    }

    public virtual void UpdateState()
    { }
}
