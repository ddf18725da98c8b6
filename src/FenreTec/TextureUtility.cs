/*
 * Static helpers for CPU-side pixel work on Unity textures: spreading opaque colours into
 * transparent neighbours, bilinear resizing, and copying a mask into alpha. ExtendColor runs
 * DrawExtendColorPixels for four neighbour offsets and then the centre once per step, so distance
 * steps spread colour up to that many pixels.
 */
using UnityEngine;

namespace FenreTec
{
	/// <summary>テクスチャ関連の便利メソッド集</summary>
	public static class TextureUtility
	{
		/// <summary>
		/// The four edge neighbours, one pixel away along a single axis.
		/// </summary>
		readonly static private IntVector2[] offsets = new IntVector2[]
		{
			new IntVector2(1, 0),
			new IntVector2(0, 1),
			new IntVector2(-1, 0),
			new IntVector2(0, -1)
		};

		private class IntVector2
		{
			public int x;
			public int y;

			public IntVector2(int x, int y)
			{
				this.x = x;
				this.y = y;
			}
		}

		/// <summary>非透過ピクセルのカラーを外側に押し出した画像を作成する</summary>
		static public Texture2D ExtendColor(Texture2D source, int distance)
		{
			Color32[] pixels = ExtendColor(source.GetPixels32(), source.width, source.height, distance);
			Texture2D destTexture = new Texture2D(source.width, source.height, source.format, false);
			destTexture.SetPixels32(pixels);
			destTexture.Apply();
			return destTexture;
		}

		/// <summary>非透過ピクセルのカラーを外側に押し出した画像を作成する</summary>
		static public Color32[] ExtendColor(Color32[] source, int width, int height, int distance)
		{
			Color32[] pixels = source;
			IntVector2 centerPixel = new IntVector2(0, 0);

			for (int s = 0; s < distance; ++s)
			{
				// Each step draws into a fresh array, which starts transparent black, so only
				// pixels reached by an opaque source pixel get colour.
				Color32[] offsetedArray = new Color32[source.Length];

				for (int i = 0; i < offsets.Length; ++i)
				{
					IntVector2 offset = new IntVector2(offsets[i].x, offsets[i].y);
					DrawExtendColorPixels(offset, pixels, ref offsetedArray, width, height);
				}

				// The centre pass runs last so an opaque pixel keeps its own colour over whatever
				// its neighbours spilled onto it.
				DrawExtendColorPixels(centerPixel, pixels, ref offsetedArray, width, height);
				pixels = offsetedArray;
			}

			// Alpha is restored from the source so only RGB spreads: a transparent pixel two away
			// from an opaque one takes its colour at distance 2 but stays transparent.
			for (int i = 0; i < pixels.Length; ++i)
			{
				Color32 pixel = pixels[i];
				pixel.a = source[i].a;
				pixels[i] = pixel;
			}

			return pixels;
		}

		/// <summary>指定した画像をサイズ変更する</summary>
		static public Texture2D Bilinear(Texture2D source, float scaleFactor)
		{
			int width = (int)Mathf.Ceil(source.width * scaleFactor);
			int height = (int)Mathf.Ceil(source.height * scaleFactor);

			// Returns null for a result one pixel wide or less, or of zero height.
			if (width <= 1 || height <= 0)
			{
				return null;
			}

			Texture2D dest = new Texture2D(width, height, source.format, false);
			Color[] pixels = new Color[dest.width * dest.height];

			// Dividing by size minus one puts the first and last columns exactly on UV 0 and 1;
			// for width 5 the U values are 0, 0.25, 0.5, 0.75 and 1.
			float xpf = 1f / (dest.width - 1);
			float ypf = 1f / (dest.height - 1);

			for (int y = 0; y < dest.height; ++y)
			{
				int sy1 = y * dest.width;
				float sy2 = y * ypf;

				for (int x = 0; x < dest.width; ++x)
				{
					float sx = x * xpf;
					pixels[sy1 + x] = source.GetPixelBilinear(sx, sy2);
				}
			}

			dest.SetPixels(pixels);
			dest.Apply();

			return dest;
		}

		/// <summary>厳密ではないが緩めにピクセル数を合わせる</summary>
		static void DrawExtendColorPixels(IntVector2 offset, Color32[] src, ref Color32[] dest, int width, int height)
		{
			// Copies every src pixel with alpha above zero to its offset position in dest; targets
			// off the image are skipped, with continue below the low edge and break past the high
			// one since later pixels only go further out.
			for (int y = 0; y < height; ++y)
			{
				int ty = y + offset.y;

				if (ty < 0)
					continue;

				if (ty >= height)
					break;

				int sy = y * width;
				int ty1 = ty * width;

				for (int x = 0; x < width; ++x)
				{
					int tx = x + offset.x;

					if (tx < 0)
						continue;

					if (tx >= width)
						break;

					if (src[sy + x].a > 0)
					{
						dest[ty1 + tx] = src[sy + x];
					}
				}
			}
		}

		/// <summary>マスクを合成して新しいTextureを作成する</summary>
		static public Texture2D CombineAlphaMask(Texture2D texture, Texture2D mask)
		{
			// Copies the texture's raw data, writes the mask's red channel, bilinearly resampled
			// to the texture's size, into each pixel's alpha, and returns an ARGB32 copy without
			// mipmaps after destroying both temporaries.
			Texture2D dest = new Texture2D(texture.width, texture.height, texture.format, (texture.mipmapCount > 1));

			dest.LoadRawTextureData(texture.GetRawTextureData());
			dest.Apply();

			// ARGB_32Fだと処理落ちがひどいのでARGB32で処理して最後にまとめて戻す
			Texture2D maskCopy = new Texture2D(mask.width, mask.height, mask.format, (mask.mipmapCount > 1));
			maskCopy.LoadRawTextureData(mask.GetRawTextureData());
			maskCopy.Apply();

			float xpf = 1f / (dest.width - 1);
			float ypf = 1f / (dest.height - 1);
			Color[] pixels = dest.GetPixels();

			for (int i = 0; i < dest.height; ++i)
			{
				int s1 = i * dest.width;
				float s2 = i * ypf;

				for (int ii = 0; ii < dest.width; ++ii)
				{
					float iix = ii * xpf;
					Color col = maskCopy.GetPixelBilinear(iix, s2);
					pixels[s1 + ii].a = col.r;
				}
			}

			Texture2D ret = new Texture2D(dest.width, dest.height, TextureFormat.ARGB32, false);
			ret.SetPixels(pixels);
			ret.Apply();

			UnityEngine.Object.Destroy(dest);
			UnityEngine.Object.Destroy(maskCopy);

			return ret;
		}
	}
}
