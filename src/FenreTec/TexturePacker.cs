/*
 * Abstract base for atlas packers. A subclass's Pack fills packedEntries by placing TextureEntry
 * objects inside a width by height area, and CreateAtlas then draws every packed entry into a new
 * transparent texture. The packing policy decides whether entries may rotate and, when they do,
 * how the rotated pixels are ordered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FenreTec {
    public abstract class TexturePacker : IEnumerable, IEnumerable<TextureEntry> {
        public enum PackingPolicy {
            DontRotate,
            Rotation,
            RotationWithFlip
        }

        public readonly int width;
        public readonly int height;
        public readonly PackingPolicy packingPolicy;
        
        /// <summary>
        /// パック済エントリのリスト
        /// </summary>
        protected List<TextureEntry> packedEntries;

        public abstract bool Pack(List<TextureEntry> entries);
        public abstract Rect GetSpriteRect(TextureEntry entry);

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="width">テクスチャの幅</param>
		/// <param name="height">テクスチャの高さ</param>
		/// <param name="packingPolicy">パッキングポリシー</param>
		public TexturePacker(int width, int height, PackingPolicy packingPolicy)
		{
			// ポリシーを設定
			this.packingPolicy = packingPolicy;
			
			// サイズを設定
			this.width = width;
			this.height = height;
			
			// パックされたエントリリストのインスタンスを生成
			this.packedEntries = new List<TextureEntry>();
		}
		
		/// <summary>
		/// 列挙子を取得
		/// </summary>
		/// <returns>列挙子</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// An index past the end returns null; a negative index still throws from the list.
        /// </summary>
        public TextureEntry this[int i] { get { return i < packedEntries.Count ? packedEntries[i] : null; } }

        public bool allowRotate { get { return packingPolicy != PackingPolicy.DontRotate; } }

        public Texture2D CreateAtlas()
        {
            var atlas = CreateTexture(this.width, this.height);
            if (atlas) {
                // Only RotationWithFlip sets this flag; TextureEntry.Draw uses it to choose the
                // rotated pixel order.
                bool rotateWithFlip = this.packingPolicy == PackingPolicy.RotationWithFlip;
                foreach (var entry in packedEntries) {
                    entry.Draw(atlas, rotateWithFlip);
                }
                // Uploads the SetPixel writes made by every Draw call, so they reach the texture
                // the GPU uses.
                atlas.Apply();
            } else {
                Object.Destroy(atlas);
                atlas = null;
            }
            return atlas;
        }

        public TextureEntry FindEntry(Texture2D texture)
        {
            foreach(var entry in packedEntries)
            {
                // Matches by reference to the source texture and returns the first packed entry
                // that uses it, or null.
                if (entry.texture == texture)
                {
                    return entry;
                }
            }
            return null;
        }

		/// <summary>
		/// 列挙子取得
		/// </summary>
		/// <returns>列挙子</returns>
        public IEnumerator<TextureEntry> GetEnumerator()
        {
			// パックされたエントリリストを走査
			foreach (var entry in packedEntries)
			{
				// 結果を返す
				yield return entry;
			}
		}

		/// <summary>
		/// テクスチャを生成
		/// </summary>
		/// <param name="width">幅</param>
		/// <param name="height">高さ</param>
		/// <returns>テクスチャ</returns>
		private Texture2D CreateTexture(int width, int height)
		{
			var texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
			// DontSave keeps the atlas out of saved scenes, and Unity does not unload it
			// automatically, so the caller has to destroy it.
			texture.hideFlags = HideFlags.DontSave;
			var pixels = texture.GetPixels32();
			// Cleared to transparent so that cells no entry covers stay empty.
			for (int i = 0; i < pixels.Length; ++i) {
				pixels[i] = Color.clear;
			}
			texture.SetPixels32(pixels);
			return texture;
        }
    }
}
