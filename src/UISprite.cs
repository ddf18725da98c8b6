/*
 * An Image whose mesh is built from the sprite's own vertices and triangles instead of the default
 * quad, so a sprite's outline shape is drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 拡大縮小できるスプライト
/// </summary>
[AddComponentMenu("FenreTec/UISprite")]
public class UISprite : Image
{
	protected override void OnPopulateMesh(VertexHelper toFill)
	{
		// テクスチャの四角の情報
		var originalUIVertexes = new List<UIVertex>();
		// ここにテクスチャの四角情報が入る
		toFill.GetUIVertexStream(originalUIVertexes);
		
		// スプライトが設定されていない場合は四角の情報を消去して終了
		if (sprite == null)
		{
			toFill.Clear();
			return;
		}
		
		// 四角の情報を消去
		toFill.Clear();
		
		// テクスチャの情報で追加
		for (int i = 0; i < sprite.vertices.Length; i++)
		{
			// Positions are not fitted to the RectTransform, so the sprite is drawn at its native
			// pixel size; a vertex at 0.5 units with 100 pixels per unit lands at 50.
			var vert = new UIVertex();
			
			vert.position = sprite.vertices[i];				// スプライトの設定から頂点の位置
			vert.position.x *= sprite.pixelsPerUnit;		// 1単位あたりの画素数をかけて単位を「ピクセル」に変換
			vert.position.y *= sprite.pixelsPerUnit;
			vert.uv0 = sprite.uv[i];						// スプライトの設定からUV（テクスチャの表示位置）
			vert.color = color;								// 色はImageに設定された色
			
			toFill.AddVert(vert);
		}
		
		// triangles holds three indices per triangle into the vertices just added, in the same
		// order.
		for (int i = 0; i < sprite.triangles.Length; i += 3)
		{
			toFill.AddTriangle(sprite.triangles[i], sprite.triangles[i + 1], sprite.triangles[i + 2]);
		}
	}
}
