/*
 * Packs entries into a uniform grid of column by row cells, filling the cells row by row in list
 * order and centring each entry in its cell, turned sideways when only that fits. Pack returns
 * true only when every entry was placed, and GetSpriteRect reports each cell's padded-in area.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenreTec {
    public class TexturePackerGrid : TexturePacker {
        public readonly int column;
        public readonly int row;
        public readonly int cellWidth;
        public readonly int cellHeight;

        /// <summary>
        /// Cell size defaults to the atlas size divided by the cell count, rounded down: 256 wide
        /// with 3 columns gives 85-pixel cells. column and row must be nonzero or the division
        /// throws.
        /// </summary>
        public TexturePackerGrid(int width, int height, PackingPolicy packingPolicy, int column, int row)
            : this(width, height, packingPolicy, column, row, width / column, height / row)
        {}

        public TexturePackerGrid(int width, int height, PackingPolicy packingPolicy, int column, int row, int cellWidth, int cellHeight)
            : base(width, height, packingPolicy)
		{
			this.column = column;
			this.row = row;
            this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;
        }

		public override bool Pack(List<TextureEntry> entries)
		{
			// Cleared first, so an early false return leaves nothing packed, while a false from
			// the loop keeps the entries placed before the failure.
			packedEntries.Clear();

			// パラメータが不正である場合は何もせずメソッドを抜ける
			if (0 >= width
			|| 0 >= height
			|| 0 >= column
			|| 0 >= row
			|| 0 >= cellWidth
			|| 0 >= cellHeight)
			{
				// 全てのエントリーは格納されなかった
				return false;
			}

			// セル数がスプライトのセル数を下回っている場合、全てのエントリーは格納されない
			if (width < column * cellWidth || height < row * cellHeight) {
				return false;
			}

			// 格納数がセル数をオーバーしていれば、格納は失敗
			if (column * row < entries.Count)
			{
				// 全てのエントリーは格納されなかった
				return false;
			}

			// 作業用エントリーリストを生成
			List<TextureEntry> temp = new List<TextureEntry>(entries);

			// 作業用エントリーリストの要素数を取得
			int defaultSize = temp.Count;

			// 全てのエントリーリストを走査するまでループ
			for (int index = 0; 0 < temp.Count; ++index)
			{
				// 現在の格納位置を算出
				int currentRow = index / column;
				// Cells are numbered row by row: with 4 columns, index 6 is row 1, column 2, at (2
				// * cellWidth, cellHeight).
				int col = index - (currentRow * column);
				// Placement stops at the first entry that does not fit, and later entries stay
				// unpacked.
				TextureRect rect = new TextureRect(col * cellWidth, currentRow * cellHeight, cellWidth, cellHeight);
				
				// エントリの格納可否を判定
				if (IsFit(temp[0], rect))
				{
					// マップ対象にエントリーを追加
					Map(temp[0], rect);

					// パック済エントリーに追加
					packedEntries.Add(temp[0]);

					// 要素数を削除
					temp.RemoveAt(0);
				}
				else
				{
					// ループから抜ける
					break;
				}
			}

			// 格納要素数が作業用要素数と一致していれば、全てのエントリーが格納された
			return (packedEntries.Count == defaultSize);
		}

		public override Rect GetSpriteRect(TextureEntry entry)
		{
			// Snaps the position back to the cell origin (left 70 with 64-wide cells gives 64),
			// then insets by the padding on each side, so a 64 cell with padding 2 yields a width
			// of 60 whatever the entry's trimmed size.
			int cellNoLeft = (entry.rect.left / cellWidth) * cellWidth;
			int cellNoTop = (entry.rect.top / cellHeight) * cellHeight;
			return new Rect(
				cellNoLeft + entry.padding.amount, 
				cellNoTop + entry.padding.amount, 
				cellWidth - entry.padding.amount * 2, 
				cellHeight - entry.padding.amount * 2);
        }

		/// <summary>
		/// エントリをマップ
		/// </summary>
		/// <param name="entry">エントリ</param>
		/// <param name="rect">マップ対象位置</param>
		private void Map(TextureEntry entry, TextureRect rect)
		{
			// エントリの幅や高さが指定ノード位置より大きい場合は回転させて調整
			if (entry.rect.width > rect.width || entry.rect.height > rect.height)
			{
				entry.Rotate();
			}	

			// 位置を求める
			int x = (rect.width - entry.rect.width) >> 1;
			// Centres the entry by halving the spare space, rounding down: a 50-wide entry in a 64
			// cell moves 7 pixels in.
			int y = (rect.height - entry.rect.height) >> 1;

			// エントリの位置を指定
			entry.MoveTo(rect.left + x, rect.top + y);
		}
		
		/// <summary>
		/// 保持しているエントリがレクトに収まるか判定する
		/// </summary>
		/// <param name="rect">テクスチャレグト</param>
		/// <returns>可否判定</returns>
		/// <param name="entry">テクスチャエントリ</param>
		private bool IsFit(TextureEntry entry, TextureRect rect)
		{
			// 有効な上下左右が指定座標に収まるならエントリを収納できる
			if (rect.GreaterEqual(entry.rect.width, entry.rect.height))
			{
				// 可能を返す
				return true;
			}

			// エントリが移動可能で、回転させたサイズでエントリの上下左右が指定座標に収まるならエントリを収納できる
			if (allowRotate && rect.GreaterEqual(entry.rect.height, entry.rect.width))
			{
				// 可能を返す
				return true;
			}
			
			// 不可を返す
			return false;
		}
	}
}
