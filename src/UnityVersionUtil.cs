/*
 * Null-tolerant wrappers over GameObject activation: a null object is skipped when setting and
 * reads as inactive.
 */
using UnityEngine;

public class UnityVersionUtil 
{
	public UnityVersionUtil()
	{
	}

	/// <summary>
	/// Sets only the object's own active flag.
	/// </summary>
	public static void SetActiveRecursive(GameObject go, bool state)
	{
		if (go==null)
		{
			return;
		}
		go.SetActive(state);
	}
	
	public static bool IsActive(GameObject go)
	{
		if (go==null)
		{
			return false;
		}
		return go.activeInHierarchy;
	}

	public static bool IsactiveInHierarchy(GameObject go)
	{
		if (go==null)
		{
			return false;
		}
		
		return go.activeInHierarchy;
	}
}
