using UnityEngine;

/// <summary>
/// Parent of the contents of a variable scroll; a content finds it with GetComponentInParent and
/// hands itself to the scroll's listeners through these delegates.
/// </summary>
public class UIValiableScroll : MonoBehaviour
{
	public delegate void OnClickContentDelegate(UIValiableScrollRectContent content);
	public delegate void OnLongPressContentDelegate(UIValiableScrollRectContent content);
}
