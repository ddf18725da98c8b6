/*
 * Holds sprites cut from one texture plus an optional material, and looks them up by name or
 * index. A name-to-sprite dictionary is built on the first lookup and dropped by SetSprites, so
 * lookups follow the current array. GetSprites lists sprite names, either all of them or those
 * filtered by space-separated words.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace FenreTec {

    public class Spritesheet : ScriptableObject, IEnumerable, IEnumerable<Sprite> {
        [SerializeField]
        private Sprite[] sprites;
        public Material material;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Cache for Find; null means it has not been built yet or SetSprites has reset it.
        /// </summary>
        private Dictionary<string, Sprite> dictionary_ = null;

        /// <summary>
        /// Reads the texture from the first sprite only; SetSprites keeps every sprite on that one
        /// texture.
        /// </summary>
        public Texture2D texture { get { return sprites != null && sprites.Length > 0 ? sprites[0].texture : null; } }

        private Dictionary<string, Sprite> dictionary {
            get { 
                // Built once from the array; sprite names must be unique, because Dictionary.Add
                // throws on a repeated key.
                if( dictionary_ == null ) {
                    dictionary_ = new Dictionary<string, Sprite>();
                    if( sprites != null ) {
                        foreach( var sprite in sprites ) {
                            dictionary_.Add(sprite.name, sprite);
                        }
                    }
                }
                return dictionary_;
            }
        }

        public Sprite this[string i] { get { return Find(i); }}

        /// <summary>
        /// A negative or out-of-range index, or a missing array, returns null instead of throwing.
        /// </summary>
        public Sprite this[int i] { get { return sprites != null && i >= 0 && i < sprites.Length ? sprites[i] : null; } }

        public int Count { get { return sprites != null ? sprites.Length : 0;  }}

        public bool Contains(string s)
        {
            return Find(s) != null;
        }

		/// <summary>
		/// 列挙子取得
		/// </summary>
		/// <returns>列挙子</returns>
        public IEnumerator<Sprite> GetEnumerator()
        {
			// コレクションの全項目を走査
			foreach (var s in sprites)
            {
				// 結果を返す
				yield return s;
			}
		}
		
		/// <summary>
		/// スプライトを設定
		/// </summary>
		/// <param name="sprites">スプライトリスト</param>
		public void SetSprites(Sprite[] sprites)
		{
			// 有効判定
			if (sprites == null)
			{
				// 何もせずメソッドを抜ける
				return;
			}

			// 内容が存在するか判定
			if (0 < sprites.Length)
			{
				// 同一テクスチャ判定用データ初期化
				Texture texture = sprites[0].texture;
				
				// 内容の数だけ繰り返し
				for (int i = 0; i < sprites.Length; ++i)
				{
					// 有効判定
					if (sprites[i].texture != texture)
					{
						// 何もせずメソッドを抜ける
						return;
					}
				}
			}
			
			// スプライトを設定
			this.sprites = sprites;
			
			// ディクショナリーを無効化
			dictionary_ = null;
            }

        public string[] GetSprites(string match)
        {
            // An empty filter returns every name, the same as the parameterless overload.
            if (string.IsNullOrEmpty(match)) {
                return GetSprites();
            }
            var spriteNames = new List<string>();
            // Words are matched case-insensitively as substrings; for example "btn red" keeps
            // "Btn_Red_01" but not "btn_blue".
            var words = match.Split(new char[]{ ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++) {
                words[i] = words[i].ToLower();
            }
            foreach (var sprite in sprites) {
                if (sprite != null && !string.IsNullOrEmpty(sprite.name)) {
                    // A case-insensitive match of the whole filter returns that single name at
                    // once and drops any partial matches gathered so far.
                    if(string.Equals(match, sprite.name, StringComparison.OrdinalIgnoreCase)) {
                        return new string[] { sprite.name };
                    }
                    var s = sprite.name.ToLower();
                    var hasWord = 0;
                    for (int i = 0; i < words.Length; i++) {
                        if(s.Contains(words[i])) {
                            hasWord++;
                        }
                    }
                    // Every word must occur somewhere in the name, in any order.
                    if (hasWord == words.Length) {
                        spriteNames.Add(sprite.name);
                    }
                }
            }
            return spriteNames.ToArray();
        }

		/// <summary>
		/// スプライト名配列を取得
		/// </summary>
		/// <returns>スプライト名配列</returns>
        public string[] GetSprites()
		{
            var spriteNames = new List<string>();
			foreach (var sprite in sprites) {
                if (sprite != null && !string.IsNullOrEmpty(sprite.name)) {
                    spriteNames.Add(sprite.name);
				}
			}
            return spriteNames.ToArray();
		}

		/// <summary>
		/// スプライトの検索
		/// </summary>
		/// <param name="s">名前</param>
		/// <returns>スプライト</returns>
		Sprite Find(string s)
		{
			// A null or empty name never matches.
			if (dictionary == null || string.IsNullOrEmpty(s)) {
                return null;
            }
            Sprite sprite;
            return dictionary.TryGetValue(s, out sprite) ? sprite : null;
		}
    }
}
