/*
 * Gives its Image a new material from a shader picked by type and sets the fill colour in Awake.
 * Apply then passes texture and rect width-to-height ratios to the shader, and it needs Awake to
 * have run first, since Awake sets image. Start calls Apply only when setOnStart is set, and
 * OnDestroy destroys the created material.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenreTec
{
	/// <summary>シェーダー Fill/Clamp と Fill/Color を使う</summary>
	[RequireComponent(typeof(Image))]
	public sealed class UIImageFill : MonoBehaviour 
	{
		public enum Type
		{
			Clamp,
			Color
		};

		[SerializeField] Type type;
		[SerializeField] Color fillColor;
		[SerializeField] bool setOnStart;

		Image image;
		Material material;

		#region API

		/// <summary>シェーダーにパラメータを渡す</summary>
		public void Apply()
		{
			SetTextureAspect();
			SetRectAspect();
		}

		/// <summary>シェーダーにRectTransformのサイズ（幅を1とした縦の比率）を渡す</summary>
		void SetRectAspect()
		{
			RectTransform rectTransform = GetComponent<RectTransform>();

			if (image.material.HasProperty("_RectAspect"))
			{
				Vector2 scale = rectTransform.CalcLocalSize2D();
				// Width over height, so a 200 by 100 rect passes 2.
				image.material.SetFloat("_RectAspect", (scale.x / scale.y));
			}
		}

		/// <summary>シェーダーにテクスチャのサイズ（幅を1とした縦の比率）を渡す</summary>
		void SetTextureAspect()
		{
			if (image.material.HasProperty("_TextureAspect"))
				image.material.SetFloat("_TextureAspect", image.mainTexture.width / (float)image.mainTexture.height);
		}

		#endregion

		#region private

		Shader GetShader()
		{
			switch (type)
			{
				case Type.Clamp:
					return Shader.Find("UI/FillClamp");
				case Type.Color:
					return Shader.Find("UI/FillColor");
			}

			return Shader.Find("UI/Default");
		}

		#region MonoBeahviour

		void Awake()
		{
			// Imageに新しいmaterialを設定する
			image = GetComponent<Image>();
			// The chained assignment keeps the created material in a field so OnDestroy can
			// destroy it.
			image.material = material = new Material(GetShader());

			// Shaders without this property are left unchanged.
			if (image.material.HasProperty("_FillColor"))
			{
				image.material.SetColor("_FillColor", fillColor);
			}
		}

		void Start()
		{
			if (setOnStart)
			{
				Apply();
			}
		}

		void OnDestroy()
		{
			if (material != null)
			{
				Destroy(material);
			}
		}

		#endregion

		#endregion
	}
}
