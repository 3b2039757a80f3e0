using UnityEngine;

public static class ComponentExtensions
{
	/// <summary>
	/// Looks in the children first, then in the parents.
	/// </summary>
	public static T GetComponentInChildrenOrParent<T>(this Component component) where T : Component
	{
		var found = component.GetComponentInChildren<T>();
		return found ? found : component.GetComponentInParent<T>();
	}
}
