using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Looks up scene objects by tag and name, and sends ExecuteEvents to them.
/// Only active objects are found, as with GameObject.Find.
/// </summary>
public class GameObjectUtil
{
	/// <summary>
	/// The first active object with the tag and the name, or null.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag, string name)
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag(tag))
		{
			if (obj.name == name)
			{
				return obj;
			}
		}
		return null;
	}

	public static T FindGameObjectComponentWithTag<T>(string tag, string name) where T : Component
	{
		GameObject obj = FindGameObjectWithTag(tag, name);
		return obj != null ? obj.GetComponent<T>() : null;
	}

	public static T FindGameObjectComponent<T>(string name) where T : Component
	{
		GameObject obj = GameObject.Find(name);
		return obj != null ? obj.GetComponent<T>() : null;
	}

	/// <summary>
	/// Sends the event to the object with the tag and the name; nothing happens when there is none.
	/// </summary>
	public static void CallExecuteEventToFindGameObjectWithTag<T>(string tag, string name, BaseEventData eventData, ExecuteEvents.EventFunction<T> functor) where T : IEventSystemHandler
	{
		GameObject obj = FindGameObjectWithTag(tag, name);
		if (obj != null)
		{
			ExecuteEvents.Execute<T>(obj, eventData, functor);
		}
	}

	/// <summary>
	/// Sends the event to every object with the tag.
	/// </summary>
	public static void CallExecuteEventToTagGameObjects<T>(string tag, BaseEventData eventData, ExecuteEvents.EventFunction<T> functor) where T : IEventSystemHandler
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag(tag))
		{
			ExecuteEvents.Execute<T>(obj, eventData, functor);
		}
	}

	public static void SetLayerRecursive(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursive(child.gameObject, layer);
		}
	}
}
