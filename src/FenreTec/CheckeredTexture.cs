/*
 * Draws a light grey and white checkerboard across a GUI rect, building one shared 20-pixel
 * texture with four 10-pixel cells on the first call and reusing it afterwards.
 */
using UnityEngine;

namespace FenreTec
{
	public class CheckeredTexture
	{
		static Texture2D texture = null;

		public static void Draw(Rect rect)
		{
			if (texture == null)
			{
				texture = new Texture2D(20, 20);
				Color c1 = Color.white;
				Color c2 = new Color(0.8f, 0.8f, 0.8f, 1.0f);
				for (int y = 0; y < texture.height; y++)
				{
					for (int x = 0; x < texture.width; x++)
					{
						bool a = x < (texture.width / 2);
						bool b = y < (texture.height / 2);
						texture.SetPixel(x, y, (a == b) ? c1 : c2);
					}
				}
				texture.Apply();
				texture.filterMode = FilterMode.Point;
				texture.hideFlags = HideFlags.HideAndDontSave;
			}

			// A U range of rect.width / 40 makes each repeat 40 screen pixels wide, so the cells
			// stay 20 pixels at any rect size.
			GUI.DrawTextureWithTexCoords(rect, texture, new Rect(0, 0, rect.width / texture.width / 2, rect.height / texture.height / 2), false);
		}

	}

}
