/*
 * Packs texture entries into a fixed width-by-height area by keeping a list of free rectangles.
 * Pack tries four scoring heuristics in turn and stops at the first that places every entry, and
 * each attempt resets the shared packedEntries and freeRects. Within an attempt, every remaining
 * entry is scored against all free rects and the single best-scoring entry is placed. Seize then
 * cuts every free rect it overlaps into pieces, and Prune drops free rects held inside others.
 * TexturePadding reads as zero when its method is None, and TextureRect stores left, top and size,
 * with right, bottom and area derived.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenreTec
{
	public class TexturePackerHeuristic : TexturePacker
	{

		public enum Method
		{
			BestAreaFit = 0,
			BestLongSideFit = 1,
			BestShortSideFit = 2,
			BottomLeft = 3,
		}

		/// <summary>
		/// Scoring functions return the placement, with width and height swapped when the rotated
		/// fit won; lower scores are better, and a zero-height result means nothing fit.
		/// </summary>
		delegate TextureRect ScoreRectHandler(TextureRect rect, ref int score1, ref int score2);

		/// <summary>
		/// Free areas that may overlap each other; each attempt starts them from one rect covering
		/// the whole area.
		/// </summary>
		List<TextureRect> freeRects;

		public TexturePackerHeuristic(int width, int height, PackingPolicy packingPolicy)
			: base(width, height, packingPolicy)
		{
			freeRects = new List<TextureRect>();
		}

		/// <summary>
		/// Each heuristic is a full fresh attempt; if all four fail, packedEntries keeps only the
		/// entries placed by the last, BottomLeft, attempt.
		/// </summary>
		public override bool Pack(List<TextureEntry> entries)
		{
			Method[] methodList =
			{
				Method.BestAreaFit,
				Method.BestLongSideFit,
				Method.BestShortSideFit,
				Method.BottomLeft,
			};

			for (int i = 0; i < methodList.Length; ++i)
			{
				if (PackHuristic(entries, methodList[i]))
				{
					return true;
				}
			}

			return false;
		}

		bool PackHuristic(List<TextureEntry> entries, Method method)
		{
			packedEntries.Clear();
			freeRects.Clear();
			freeRects.Add(new TextureRect(0, 0, width, height));

			// Works on a copy so placed entries can be removed without touching the caller's list.
			List<TextureEntry> inputList = new List<TextureEntry>(entries);
			ScoreRectHandler scoreRect = GetScoreRectHandler(method);
			// Taken before any entry is removed, for the all-placed check at the end.
			int count = inputList.Count;

			while (inputList.Count > 0)
			{
				int score1, score2;
				int bestScore1 = int.MaxValue;
				int bestScore2 = int.MaxValue;
				int bestIndex = -1;
				TextureRect bestRect = null;

				for (int i = 0; i < inputList.Count; ++i)
				{
					// Both bounds start at MaxValue because each scorer resets only one of them
					// and compares against the other as passed in.
					score1 = score2 = int.MaxValue;
					TextureRect rect = FindRect(scoreRect, inputList[i], ref score1, ref score2);

					// Compared as a pair, primary score first; on a full tie the earlier entry in
					// the list keeps the place.
					if (score1 < bestScore1 ||
						(score1 == bestScore1 && score2 < bestScore2))
					{
						bestScore1 = score1;
						bestScore2 = score2;
						bestIndex = i;
						bestRect = rect;
					}
				}

				// Stays -1 only when every remaining entry scored MaxValue, meaning none fits any
				// free rect, so the attempt stops short and returns false.
				if (bestIndex < 0)
				{
					break;
				}

				Map(inputList[bestIndex], bestRect);
				packedEntries.Add(inputList[bestIndex]);
				// Seize must see the final placed rect so every free rect overlapping it is cut
				// before the next entry is scored.
				Seize(bestRect);
				inputList.RemoveAt(bestIndex);
			}

			return packedEntries.Count == count;
		}

		/// <summary>
		/// Returns the area inside the padding on every side; a rect at 0,0 of 20 by 20 with
		/// padding 2 gives 2,2 of 16 by 16.
		/// </summary>
		public override Rect GetSpriteRect(TextureEntry entry)
		{
			return new Rect(
				entry.rect.left + entry.padding.amount,
				entry.rect.top + entry.padding.amount,
				entry.rect.width - (entry.padding.amount * 2),
				entry.rect.height - (entry.padding.amount * 2));
		}

		void Map(TextureEntry entry, TextureRect rect)
		{
			// The placement holds the size that won, so an entry of 10 by 30 given a 30 by 10
			// placement is rotated before it is moved.
			if (entry.rect.width > rect.width || entry.rect.height > rect.height)
			{
				entry.Rotate();
			}

			entry.MoveTo(rect.left, rect.top);
		}

		TextureRect FindRect(ScoreRectHandler scoreRect, TextureEntry entry, ref int score1, ref int score2)
		{
			// A fresh TextureRect the scorer never filled has height zero, which marks no fit;
			// forcing both scores to MaxValue keeps it from ever winning.
			TextureRect newRect = scoreRect(entry.rect, ref score1, ref score2);
			if (newRect.height == 0)
			{
				score1 = int.MaxValue;
				score2 = int.MaxValue;
			}

			return newRect;
		}

		ScoreRectHandler GetScoreRectHandler(Method method)
		{
			switch (method)
			{
				case Method.BestLongSideFit: return new ScoreRectHandler(FindBestLongSideFit);
				case Method.BestShortSideFit: return new ScoreRectHandler(FindBestShortSideFit);
				case Method.BottomLeft: return new ScoreRectHandler(FindBottomLeft);
			}

			// Any method not listed above, BestAreaFit included, uses area fit.
			return new ScoreRectHandler(FindBestAreaFit);
		}

		/// <summary>Best Area Fit</summary>
		/// <returns>The result of an BAF search.</returns>
		public TextureRect FindBestAreaFit(TextureRect rect, ref int bestAreaFit, ref int bestShortSideFit)
		{
			TextureRect bestRect = new TextureRect();
			// Only the tie-break score is reset here; bestAreaFit keeps the bound the caller
			// passed in.
			bestShortSideFit = int.MaxValue;

			for (int i = 0; i < freeRects.Count; ++i)
			{
				// Leftover area is the same in either orientation, so it is computed once for both
				// tests.
				int areaFit = freeRects[i].area - rect.area;
				if (freeRects[i].GreaterEqual(rect.width, rect.height))
				{
					int leftoverHoriz = freeRects[i].width - rect.width;
					int leftoverVert = freeRects[i].height - rect.height;
					int shortSideFit = Mathf.Min(leftoverHoriz, leftoverVert);

					if (areaFit < bestAreaFit ||
						(areaFit == bestAreaFit && shortSideFit < bestShortSideFit))
					{
						bestRect.Apply(freeRects[i].left, freeRects[i].top, rect.width, rect.height);
						bestAreaFit = areaFit;
						bestShortSideFit = shortSideFit;
					}
				}

				// When rotation is allowed the same free rect is also tried with sides swapped,
				// and a win records the swapped size so Map will rotate the entry.
				if (allowRotate && freeRects[i].GreaterEqual(rect.height, rect.width))
				{
					int leftoverHoriz = freeRects[i].width - rect.height;
					int leftoverVert = freeRects[i].height - rect.width;
					int shortSideFit = Mathf.Min(leftoverHoriz, leftoverVert);

					if (areaFit < bestAreaFit ||
						(areaFit == bestAreaFit && shortSideFit < bestShortSideFit))
					{
						bestRect.Apply(freeRects[i].left, freeRects[i].top, rect.height, rect.width);
						bestAreaFit = areaFit;
						bestShortSideFit = shortSideFit;
					}
				}
			}

			return bestRect;
		}

		/// <summary>BSSF: Positions the rectangle against the short side of a free rect into which it fits the best.</summary>
		/// <returns>The result of an BSSF search.</returns>
		TextureRect FindBestShortSideFit(TextureRect rect, ref int bestShortSideFit, ref int bestLongSideFit)
		{
			TextureRect bestRect = new TextureRect();
			// Minimises the smaller leftover side, with the larger leftover side breaking ties.
			bestShortSideFit = int.MaxValue;

			for (int i = 0; i < freeRects.Count; ++i)
			{
				if (freeRects[i].GreaterEqual(rect.width, rect.height))
				{
					int leftoverHoriz = freeRects[i].width - rect.width;
					int leftoverVert = freeRects[i].height - rect.height;
					int shortSideFit = Mathf.Min(leftoverHoriz, leftoverVert);
					int longSideFit = Mathf.Max(leftoverHoriz, leftoverVert);

					if (shortSideFit < bestShortSideFit ||
						(shortSideFit == bestShortSideFit && longSideFit < bestLongSideFit))
					{
						bestRect.Apply(freeRects[i].left, freeRects[i].top, rect.width, rect.height);
						bestShortSideFit = shortSideFit;
						bestLongSideFit = longSideFit;
					}
				}

				if (allowRotate && freeRects[i].GreaterEqual(rect.height, rect.width))
				{
					int leftoverHoriz = freeRects[i].width - rect.height;
					int leftoverVert = freeRects[i].height - rect.width;
					int shortSideFit = Mathf.Min(leftoverHoriz, leftoverVert);
					int longSideFit = Mathf.Max(leftoverHoriz, leftoverVert);

					if (shortSideFit < bestShortSideFit ||
						(shortSideFit == bestShortSideFit && longSideFit < bestLongSideFit))
					{
						bestRect.Apply(freeRects[i].left, freeRects[i].top, rect.height, rect.width);
						bestShortSideFit = shortSideFit;
						bestLongSideFit = longSideFit;
					}
				}
			}

			return bestRect;
		}

		TextureRect FindBottomLeft(TextureRect rect, ref int bestY, ref int bestX)
		{
			TextureRect bestRect = new TextureRect();
			bestY = int.MaxValue;

			for (int i = 0; i < freeRects.Count; ++i)
			{
				if (freeRects[i].GreaterEqual(rect.width, rect.height))
				{
					// The score is the placed rect's bottom edge, top plus height; the smallest
					// wins and ties go to the smaller left, with bestX relying on the caller's
					// MaxValue start.
					int y = freeRects[i].top + rect.height;
					if (y < bestY || (y == bestY && freeRects[i].left < bestX))
					{
						bestRect.Apply(freeRects[i].left, freeRects[i].top, rect.width, rect.height);
						bestX = freeRects[i].left;
						bestY = y;
					}
				}

				if (allowRotate && freeRects[i].GreaterEqual(rect.height, rect.width))
				{
					int y = freeRects[i].top + rect.width;
					if (y < bestY || (y == bestY && freeRects[i].left < bestX))
					{
						bestRect.Apply(freeRects[i].left, freeRects[i].top, rect.height, rect.width);
						bestX = freeRects[i].left;
						bestY = y;
					}
				}
			}

			return bestRect;
		}

		/// <summary>BLSF: Positions the rectangle against the long side of a free rect into which it fits the best.</summary>
		/// <returns>The result of an BLSF search.</returns>
		TextureRect FindBestLongSideFit(TextureRect rect, ref int bestShortSideFit, ref int bestLongSideFit)
		{
			TextureRect bestRect = new TextureRect();
			// Minimises the larger leftover side, with the smaller leftover side breaking ties.
			bestLongSideFit = int.MaxValue;

			for (int i = 0; i < freeRects.Count; ++i)
			{
				if (freeRects[i].GreaterEqual(rect.width, rect.height))
				{
					int leftoverHoriz = freeRects[i].width - rect.width;
					int leftoverVert = freeRects[i].height - rect.height;
					int shortSideFit = Mathf.Min(leftoverHoriz, leftoverVert);
					int longSideFit = Mathf.Max(leftoverHoriz, leftoverVert);

					if (longSideFit < bestLongSideFit ||
						(longSideFit == bestLongSideFit && shortSideFit < bestShortSideFit))
					{
						bestRect.Apply(freeRects[i].left, freeRects[i].top, rect.width, rect.height);
						bestShortSideFit = shortSideFit;
						bestLongSideFit = longSideFit;
					}
				}

				if (allowRotate && freeRects[i].GreaterEqual(rect.height, rect.width))
				{
					int leftoverHoriz = freeRects[i].width - rect.height;
					int leftoverVert = freeRects[i].height - rect.width;
					int shortSideFit = Mathf.Min(leftoverHoriz, leftoverVert);
					int longSideFit = Mathf.Max(leftoverHoriz, leftoverVert);

					if (longSideFit < bestLongSideFit ||
						(longSideFit == bestLongSideFit && shortSideFit < bestShortSideFit))
					{
						bestRect.Apply(freeRects[i].left, freeRects[i].top, rect.height, rect.width);
						bestShortSideFit = shortSideFit;
						bestLongSideFit = longSideFit;
					}
				}
			}

			return bestRect;
		}

		void Seize(TextureRect rect)
		{
			// Walking backwards means rects appended by SplitFreeNode, which land past index i,
			// are not split again in this pass, and removing index i does not shift unvisited
			// lower entries.
			for (int i = freeRects.Count - 1; i >= 0; --i)
			{
				if (SplitFreeNode(i, rect))
				{
					freeRects.RemoveAt(i);
				}
			}

			Prune();
		}

		void Prune()
		{
			// Go through each pair and remove any rectangle that is redundant.
			for (int i = 0; i < freeRects.Count; ++i)
			{
				for (int j = i + 1; j < freeRects.Count; ++j)
				{
					if (freeRects[j].Contains(freeRects[i]))
					{
						// Removing i and stepping back makes the outer loop revisit the rect that
						// shifted into index i.
						freeRects.RemoveAt(i--);
						break;
					}

					if (freeRects[i].Contains(freeRects[j]))
					{
						// Stepping j back re-checks the rect that shifted into index j; since
						// Contains is inclusive, of two equal rects only the later one survives.
						freeRects.RemoveAt(j--);
					}
				}
			}
		}

		/// <summary>
		/// For a free rect that overlaps the splitter, appends up to four pieces above, below, left
		/// and right of it, each spanning the node's full other side so they overlap, and returns
		/// true so the caller removes the node. Node 0,0 of 100 by 100 with splitter 20,30 of 10 by
		/// 10 gives 0,0 100x30, then 0,40 100x60, 0,0 20x100 and 30,0 70x100.
		/// </summary>
		bool SplitFreeNode(int index, TextureRect splitter)
		{
			TextureRect node = freeRects[index];

			// Test with SAT if the rectangles even intersect.
			if (splitter.Intersect(node))
			{
				if (splitter.left < node.right && splitter.right > node.left)
				{
					if (splitter.top > node.top && splitter.top < node.bottom)
					{
						TextureRect newNode = new TextureRect(node.left, node.top, node.width, splitter.top - node.top);
						freeRects.Add(newNode);
					}

					if (splitter.bottom < node.bottom)
					{
						TextureRect newNode = new TextureRect(node.left, splitter.bottom, node.width, node.bottom - splitter.bottom);
						freeRects.Add(newNode);
					}
				}

				if (splitter.top < node.bottom && splitter.bottom > node.top)
				{
					if (splitter.left > node.left && splitter.left < node.right)
					{
						TextureRect newNode = new TextureRect(node.left, node.top, splitter.left - node.left, node.height);
						freeRects.Add(newNode);
					}

					if (splitter.right < node.right)
					{
						TextureRect newNode = new TextureRect(splitter.right, node.top, node.right - splitter.right, node.height);
						freeRects.Add(newNode);
					}
				}

				return true;
			}

			return false;
		}
	}

	[System.Serializable]
	public class TexturePadding
	{
		public enum Method
		{
			None,
			Clear,
			ExtendRGBA,
			ExtendRGB,
		}

		public Method method;

		[SerializeField] int amount_;

		public TexturePadding()
		{
		}

		/// <summary>
		/// Reads as zero while method is None whatever is stored, and negative values are stored as
		/// zero.
		/// </summary>
		public int amount
		{
			get
			{
				return (method == Method.None) ? 0 : amount_;
			}
			set
			{
				amount_ = (value < 0) ? 0 : value;
			}
		}
	}

	public class TextureRect
	{
		public int left;
		public int top;
		public int width;
		public int height;

		public TextureRect()
		{ }

		public TextureRect(int left, int top, int width, int height)
		{
			Apply(left, top, width, height);
		}

		public int right
		{
			get
			{
				return (left + width);
			}
		}

		public int bottom
		{
			get
			{
				return (top + height);
			}
		}

		public int area
		{
			get
			{
				return (width * height);
			}
		}

		public void Apply(int left, int top, int width, int height)
		{
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// True when a w by h rect fits inside without rotation; equal sizes fit.
		/// </summary>
		public bool GreaterEqual(int w, int h)
		{
			return (width >= w && height >= h);
		}

		/// <summary>
		/// Edges are inclusive, so a rect contains itself and any equal rect.
		/// </summary>
		public bool Contains(TextureRect other)
		{
			return (left <= other.left &&
					right >= other.right &&
					top <= other.top &&
					bottom >= other.bottom);
		}

		/// <summary>
		/// Comparisons are strict, so rects that only share an edge do not intersect and Seize
		/// leaves such free neighbours whole.
		/// </summary>
		public bool Intersect(TextureRect other)
		{
			return (left < other.right &&
					right > other.left &&
					top < other.bottom &&
					bottom > other.top);
		}
	}
}
