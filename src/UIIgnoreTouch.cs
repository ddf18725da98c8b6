/*
 * While enabled, rejects every canvas raycast, so touches pass through this object's graphics.
 */
using UnityEngine;

public class UIIgnoreTouch : MonoBehaviour, ICanvasRaycastFilter
{
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		if (!this.enabled)
			return true;

		return false;
	}

	void Start()
	{
	}

	void Update()
	{
		
	}

}
