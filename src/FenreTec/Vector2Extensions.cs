/*
 * Vector2 helpers: widening to a Vector3 with a chosen z, and a zero test.
 */
using UnityEngine;
 
namespace FenreTec {
    /// <summary>
    /// Vector2の拡張メソッドです
    /// </summary>
    static class Vector2Extensions {
        // キャストしてくれたらいいやんか
        public static Vector3 ToVector3(this Vector2 self, float z = 0) {
            return new Vector3(self.x, self.y, z);
        }
 
        /// <summary>
        /// Mathf.Epsilon is the smallest positive float, so a component such as 1e-30 already
        /// fails.
        /// </summary>
        public static bool IsZero(this Vector2 self) {
            return Mathf.Abs(self.x) <= Mathf.Epsilon && Mathf.Abs(self.y) <= Mathf.Epsilon;
        }
    }
}
