using UnityEngine;

/// <summary>
/// A fade mask that UIFade and MenuFade drive: the range is the cover amount, 0 clear and 1 fully
/// covered; the base colour's alpha is left to the range.
/// </summary>
public interface IFade
{
	float Range { get; }

	Color BaseColor { get; set; }

	void UpdateMaskRange(float range);
}
