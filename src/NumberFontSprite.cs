/*
 * Digit sprite stub: Set and SetColor do nothing, and GetWidth returns 1.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class NumberFontSprite : MonoBehaviour
{
	public void Set(string name)
	{
	}

	public void SetColor(Color color)
	{
	}

	public float GetWidth()
	{
		return 1.0f;
	}
}
