/*
 * Base view component that lazily caches its RectTransform and exposes an overridable title, which
 * defaults to empty and discards assignments.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UIViewController.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UIViewController : MonoBehaviour
{
	private RectTransform cachedRectTransform;
	/// <summary>
	/// The cached rect transform.
	/// </summary>
	public RectTransform CachedRectTransform
	{
		get
		{
			// The lookup runs on first access only; RequireComponent ensures it finds one.
			if (this.cachedRectTransform == null)
			{
				this.cachedRectTransform = GetComponent<RectTransform>();
			}
			return this.cachedRectTransform;
		}
	}
	public virtual string Title
	{
		get
		{
			return string.Empty;
		}
		set
		{
			
		}
	}
}
