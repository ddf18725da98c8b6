/*
 * Implements IFade with a RawImage whose alpha is the fade range. At range 0 the image is
 * disabled, and any update enables it again first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFadeRawImage : MonoBehaviour, IFade
{
    /// <summary>
	/// マスクRawImage
	/// </summary>
	[SerializeField]
    private RawImage maskRawImage;

    /// <summary>
    /// マスクの範囲
    /// </summary>
    public float Range
    {
        get;
        private set;
    }


    /// <summary>
    /// マスクの基本色
    /// </summary>
    public Color BaseColor
    {
        get { return maskRawImage.color; }
        set
        {
            // Keeps the alpha, since alpha holds the range set by UpdateMaskRange.
            maskRawImage.color = new Color(value.r, value.g, value.b, maskRawImage.color.a);
        }
    }

    /// <summary>
    /// マスクの範囲を更新
    /// </summary>
    public void UpdateMaskRange(float range)
    {
        Range = range;
        maskRawImage.enabled  = true;
        maskRawImage.color = new Color(maskRawImage.color.r, maskRawImage.color.g, maskRawImage.color.b, range);

        // Only an exact 0 disables the image. Any other value, however small, leaves it enabled.
        if (range == 0)
        {
            maskRawImage.enabled = false;
        }
    }
}
