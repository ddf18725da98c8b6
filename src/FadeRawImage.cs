/*
 * Shows a fade mask by using the fade amount as a RawImage's alpha while keeping its RGB as the
 * fade color.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>RawImage 黒黒<c>IFade</c> Interfaceを実装する用</summary>
public class FadeRawImage : MonoBehaviour, IFade
{
	[SerializeField]
	private RawImage	maskRawImage;

	///現在のフェードレンジ
	public float Range { get; private set; }

	/// <summary>初期フェードカラー設定</summary>
	public Color BaseColor
	{
		get
		{
			return maskRawImage.color;
		}
		set
		{
			maskRawImage.color = new Color(value.r, value.g, value.b, maskRawImage.color.a);
		}
	}

	///<summary>フェード範囲0範囲でもうFadeIn,Outの処理に行けなくなる。</summary>
	public void UpdateMaskRange(float range)
	{
		Range = range;
		maskRawImage.enabled = true;
		// Range is used directly as alpha, so 0.5 draws the mask half transparent; only exactly 0
		// then disables the image.
		maskRawImage.color = new Color(maskRawImage.color.r, maskRawImage.color.g, maskRawImage.color.b, range);
		if (range == 0f) {
			maskRawImage.enabled = false;
		}
	}
}
