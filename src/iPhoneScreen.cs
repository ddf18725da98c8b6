using UnityEngine;


/// <summary>
/// iPhoneとその他iOS対応端末画面対応スクリプト
/// </summary>
public class iPhoneScreen
{
	/// <summary>
	/// The type of the align.
	/// </summary>
	public enum AlignType
	{
		Upper = 0,
		Center,
		Lower
	}

	/// <summary>
	/// The base screen width.
	/// </summary>
	static private float BaseScreenWidth = 1334;

	/// <summary>
	/// The base screen height.
	/// </summary>
	static private float BaseScreenHeight = 750;

	/// <summary>
	/// スケール値.
	/// </summary>
	static private Vector3 m_ScaleVector;

	/// <summary>
	/// The touch scaler.
	/// </summary>
	static private Vector2 m_TouchScaler;

	/// <summary>
	/// スケール値を取得する.
	/// </summary>
	/// <returns>The scale vector.</returns>
	static public Vector3 ScaleVector()
	{
		float scale = Screen.width / BaseScreenWidth;
		m_ScaleVector.x = scale;
		m_ScaleVector.y = scale;
		m_ScaleVector.z = scale;
		return m_ScaleVector;
	}

	/// <summary>
	/// スケールの調整方法を変更.
	/// </summary>
	/// <param name="canvasScaler">Canvas scaler.</param>
	static public void Initialize(UnityEngine.UI.CanvasScaler canvasScaler)
	{
		// Compares against the old base values, before they are replaced from the canvas below. A
		// 4:3 screen (1.33) is narrower than 1334x750 (1.78), so the canvas matches width.
		if (CurrentAspect() < BaseAspect())
		{
			canvasScaler.matchWidthOrHeight = 0f;
		}
		else
		{
			canvasScaler.matchWidthOrHeight = 1f;
		}

		// From here on, every method uses the canvas reference resolution instead of the defaults.
		BaseScreenWidth = canvasScaler.referenceResolution.x;
		BaseScreenHeight = canvasScaler.referenceResolution.y;
	}

	/// <summary>
	/// ベースのスクリーン横幅を取得する.
	/// </summary>
	static public float BaseScreenSizeX()
	{
		return BaseScreenWidth;
	}

	/// <summary>
	/// ベースのスクリーン縦幅を取得する.
	/// </summary>
	static public float BaseScreenSizeY()
	{
		return BaseScreenHeight;
	}

	/// <summary>
	/// 現在のスクリーン横幅を取得する.
	/// </summary>
	static public float CurrentScreenSizeX()
	{
		return Screen.width;
	}

	/// <summary>
	/// 現在のスクリーン縦幅を取得する.
	/// </summary>
	static public int CurrentScreenSizeY()
	{
		return Screen.height;
	}

	/// <summary>
	/// ベースのアスペクト比を取得する.
	/// </summary>
	static public float BaseAspect()
	{
		return BaseScreenWidth / BaseScreenHeight;
	}

	/// <summary>
	/// ベースの高さに対するスケール値を取得する.
	/// </summary>
	/// <returns>The base height scale.</returns>
	static public float BaseHeightScale()
	{
		//アスペクト比が変わった高さの値に対するスケール値をかける
		Vector3 scale = ScaleVector();
		return (Screen.height / (BaseScreenHeight * scale.x));
	}

	/// <summary>
	/// 現在のアスペクト比を取得する.
	/// </summary>
	static public float CurrentAspect()
	{
		// Multiplying by 1.0f avoids integer division of the screen sizes.
		return Screen.width * 1.0f / Screen.height;
	}

	/// <summary>
	/// 画面スケールを取得する.
	/// </summary>
	static public float ScreenScale()
	{
		float aspectScale = 1.0f;
		//純粋な横長と比率を比較する
		if (CurrentAspect() < BaseAspect())
		{
			// Below 1 only on screens narrower than the base. At 1024x768 with a 1334x750 base:
			// 750*1.333/1334 = 0.75. The base aspect or wider gives 1.
			aspectScale = BaseScreenSizeY() * CurrentAspect() / BaseScreenSizeX();
		}
		return aspectScale;
	}

	/// <summary>
	/// 上、中央、下で指定した座標のずれ量を算出する.
	/// </summary>
	/// <returns>The bias screen align y.</returns>
	/// <param name="type">Type.</param>
	static public float GetBiasScreenAlignY(AlignType type)
	{
		if (type == AlignType.Center)
		{
			return 0.0f;
		}
		// At scale 0.75: (1/0.75-1)*750/2 = 125. Upper is +125 and Lower is -125. The result is 0
		// at the base aspect or wider.
		float result = ((1.0f / ScreenScale()) - 1.0f) * BaseScreenSizeY() / 2.0f;
		switch (type)
		{
			case AlignType.Lower:
				{
					result = result * -1.0f;
				}
				break;
		}
		return result;
	}

	/// <summary>
	/// 上、中央、下で指定した座標のずれ量を算出する.
	/// <param name="type">Type.</param>
	/// <param name="percent">0が中央で、-1.0	f か1.0fでisScreenScale()と同じになる.</param>
	/// </summary>
	static public float GetBiasScreenAlignY(AlignType type, float percent)
	{
		if (type == AlignType.Center)
		{
			return 0.0f;
		}
		float result = GetBiasScreenAlignY(type);


		// Percent 0.5 with the values above gives 62.5. Negative percent flips the side.
		result *= percent;

		return result;
	}

	/// <summary>
	/// 渡された座標がスクリーン内に収まるか。
	/// </summary>
	/// <returns><c>true</c>, if screen was innered, <c>false</c> otherwise.</returns>
	/// <param name="touchOriginalPos">Touch original position.</param>
	/// <param name="bias">端から何ドットまで伸ばすか.</param>
	static public bool InnerScreen(Vector3 touchOriginalPos, float bias)
	{
		bool result = false;
		// The bounds are strict, so a point exactly bias pixels from an edge counts as outside.
		// Every call writes a log line.
		if (bias < touchOriginalPos.x && touchOriginalPos.x < Screen.width - bias &&
			bias < touchOriginalPos.y && touchOriginalPos.y < Screen.height - bias)
		{
			result = true;
		}
		Debug.Log("ret : " + result + "touchOriginalPos.x : " + touchOriginalPos.x + ",touchOriginalPos.y : " + touchOriginalPos.y + ",bias : " + bias + ",Screen.width : " + Screen.width + ",Screen.height : " + Screen.height);
		return result;
	}

	/// <summary>
	/// IPhoneScreen.
	/// </summary>
	public iPhoneScreen()
	{
	}

	/// <summary>
	/// dpi表記のpixelをミリ単位に変換
	/// </summary>
	/// <returns>The pixel to milli meter.</returns>
	/// <param name="pixel">Pixel.</param>
	static public float GetPixelToMilliMeter(float pixel)
	{
		float pixelTest = pixel;
		// Screen.dpi is 0 when the device does not report it. The pixel value is then treated as
		// inches.
		if (Screen.dpi != 0f)
		{
			pixelTest = pixel / Screen.dpi;
		}
		// 25.4 mm per inch: 326 px at 326 dpi gives 25.4 mm.
		return pixelTest * 25.4f;
	}

	/// <summary>
	/// ミリ単位をdpi表記のpixelに変換
	/// </summary>
	/// <returns>The milli to pixel.</returns>
	/// <param name="milli">Milli.</param>
	static public float GetMilliToPixel(float milli)
	{
		float milliTest = milli;
		if (Screen.dpi != 0f)
		{
			// Inverse of the above: 25.4 mm at 326 dpi gives 326 px. With dpi 0 the result is
			// milli/25.4.
			milliTest = milli * Screen.dpi;
		}

		return milliTest / 25.4f;
	}

	/// <summary>
	/// 横示寸法を縦基準で寸法値を取得する.
	/// </summary>
	/// <param name="screenSize">Screen size.</param>
	static public float Get2DSizeToMilliMeter(float screenSize)
	{
		// Converts base-height units to real pixels first: 75 units with a 750 base on a
		// 1500-pixel-high screen gives 150 px.
		return GetPixelToMilliMeter(screenSize / BaseScreenHeight * Screen.height);
	}


	static public Vector2 GetTouchScaler()
	{
		// Returns a shared static vector that is rewritten on each call. A 2668x1500 screen with a
		// 1334x750 base gives (2,2).
		m_TouchScaler.x = Screen.width / BaseScreenSizeX();
		m_TouchScaler.y = Screen.height / BaseScreenSizeY();

		return m_TouchScaler;
	}

	static public Vector2 TouchScreenPositionToBaseScreenPosition(Vector2 screenPos)
	{
		Vector2 scaler = GetTouchScaler();

		Vector2 resultPos = screenPos;
		//ベースの中央値をずらす
		resultPos.x /= scaler.x;
		resultPos.y /= scaler.y;

		resultPos.x += BaseScreenSizeX() * 0.5f;
		resultPos.y += BaseScreenSizeY() * 0.5f;

		return resultPos;
	}
}
