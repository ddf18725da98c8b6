/*
 * Vector3 zero test: every component's magnitude must be at most Mathf.Epsilon, the smallest
 * positive float.
 */
using UnityEngine;

namespace FenreTec {
	/// <summary>
	/// Vector3の拡張メソッドです
	/// </summary>
	static class Vector3Extension
	{
		public static bool IsZero(this Vector3 self)
		{
			return Mathf.Abs(self.x) <= Mathf.Epsilon && Mathf.Abs(self.y) <= Mathf.Epsilon && Mathf.Abs(self.z) <= Mathf.Epsilon;
		}
	}
}
