/*
 * Measures a RectTransform's width and height from the four corners that Unity fills in, either in
 * world space or in local space.
 */
using UnityEngine;

namespace FenreTec {
	public static class RectTransformExtension {
        public static Vector2 CalcWorldSize2D(this RectTransform self)
        {
            var corners = new Vector3[4];
            self.GetWorldCorners(corners);
            return CalcSize2D(corners);
        }

        public static Vector2 CalcLocalSize2D(this RectTransform self)
        {
            var corners = new Vector3[4];
            self.GetLocalCorners(corners);
            return CalcSize2D(corners);
        }

        /// <summary>
        /// Takes the axis-aligned x and y extent of the corners and ignores z; the starting
        /// extremes make the first corner set both the min and the max. For a rect rotated by 90°,
        /// the width and height come out swapped.
        /// </summary>
        static Vector2 CalcSize2D(Vector3[] corners)
        {
            var maxX = float.MinValue;
            var minX = float.MaxValue;
            var maxY = float.MinValue;
            var minY = float.MaxValue;

            for (int i = 0; i < corners.Length; i++)
            {
                if (maxX < corners[i].x)
                    maxX = corners[i].x;

                if (minX > corners[i].x)
                    minX = corners[i].x;

                if (maxY < corners[i].y)
                    maxY = corners[i].y;

                if (minY > corners[i].y)
                    minY = corners[i].y;
            }

            return new Vector2(maxX - minX, maxY - minY);
        }
	}
}
