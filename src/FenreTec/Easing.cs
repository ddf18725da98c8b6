/*
 * Closed-form tweening curves that return the value between v0 and v1 at elapsed time t of a tween
 * lasting d. Every function computes v0 - (v0 - v1) * w, which equals v0 + (v1 - v0) * w, where w
 * is a curve weight running from 0 at t = 0 to 1 at t = d (Exponential only approximately). Nested
 * classes group the curve families, and the float, Vector2 and Vector3 overloads share one formula
 * because w is a scalar. Nothing clamps t, so values outside 0..d extrapolate, and d must be
 * nonzero.
 */
using UnityEngine;

namespace FenreTec {
	public static class Easing {
		/// <summary>
		/// Constant rate, w = t / d: for v0 = 0, v1 = 10, t = 2, d = 8 the result is 2.5.
		/// </summary>
		public static float Linear(float v0, float v1, float t, float d) {
			return v0 - (v0 - v1) * t / d;
		}
		public static Vector2 Linear(Vector2 v0, Vector2 v1, float t, float d) {
			return v0 - (v0 - v1) * t / d;
		}
		public static Vector3 Linear(Vector3 v0, Vector3 v1, float t, float d) {
			return v0 - (v0 - v1) * t / d;
		}
		
		public static class Quadratic {
			/// <summary>
			/// w = (t/d)^2; the assignment t /= d is evaluated before the last multiply, so that t
			/// is already normalized. For v0 = 0, v1 = 10, t = 5, d = 10: w = 0.25, result 2.5.
			/// </summary>
			public static float EaseIn(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t;
			}
			/// <summary>
			/// w = u(2 - u) with u = t/d; the same 5-of-10 case gives w = 0.75, result 7.5.
			/// </summary>
			public static float EaseOut(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * (2 - t);
			}
			/// <summary>
			/// t is divided by half of d, so it runs 0..2 and the first branch covers the first
			/// half with w = t^2 / 2. The second branch decrements t and uses the (v1 - v0) form,
			/// so the negative inner term adds. At t = 3d/4: scaled 1.5, decremented 0.5, 0.5 *
			/// -1.5 - 1 = -1.75, giving w = 0.875. Both halves give w = 0.5 at t = d/2.
			/// </summary>
			public static float EaseInOut(float v0, float v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t : v0 - (v1 - v0) * 0.5f * ((--t) * (t - 2) - 1);
			}
			
			public static Vector2 EaseIn(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t;
			}
			public static Vector2 EaseOut(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * (2 - t);
			}
			public static Vector2 EaseInOut(Vector2 v0, Vector2 v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t : v0 - (v1 - v0) * 0.5f * ((--t) * (t - 2) - 1);
			}
			
			public static Vector3 EaseIn(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t;
			}
			public static Vector3 EaseOut(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * (2 - t);
			}
			public static Vector3 EaseInOut(Vector3 v0, Vector3 v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t : v0 - (v1 - v0) * 0.5f * ((--t) * (t - 2) - 1);
			}
		}
		
		public static class Cubic {
			public static float EaseIn(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t * t;
			}
			/// <summary>
			/// t is rebased to t/d - 1 (range -1..0), so w = (t/d - 1)^3 + 1, which is 0 at the
			/// start, 0.875 at the midpoint and 1 at the end.
			/// </summary>
			public static float EaseOut(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * ((t = t / d - 1) * t * t + 1);
			}
			/// <summary>
			/// Halves as in Quadratic.EaseInOut: first w = t^3 / 2, then t - 2 runs -1..0 and w =
			/// ((t - 2)^3 + 2) / 2, meeting at 0.5.
			/// </summary>
			public static float EaseInOut(float v0, float v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t * t : v0 - (v0 - v1) * 0.5f * ((t -= 2) * t * t + 2);
			}
			
			public static Vector2 EaseIn(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t * t;
			}
			public static Vector2 EaseOut(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * ((t = t / d - 1) * t * t + 1);
			}
			public static Vector2 EaseInOut(Vector2 v0, Vector2 v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t * t : v0 - (v0 - v1) * 0.5f * ((t -= 2) * t * t + 2);
			}
			
			public static Vector3 EaseIn(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t * t;
			}
			public static Vector3 EaseOut(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * ((t = t / d - 1) * t * t + 1);
			}
			public static Vector3 EaseInOut(Vector3 v0, Vector3 v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t * t : v0 - (v0 - v1) * 0.5f * ((t -= 2) * t * t + 2);
			}
		}
		
		public static class Quartic {
			public static float EaseIn(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t * t * t;
			}
			
			/// <summary>
			/// Uses the (v1 - v0) form, so w = 1 - (t/d - 1)^4; at the midpoint that is 1 - 0.0625
			/// = 0.9375.
			/// </summary>
			public static float EaseOut(float v0, float v1, float t, float d) {
				return v0 - (v1 - v0) * ((t = t / d - 1) * t * t * t - 1);
			}
			
			/// <summary>
			/// First half w = t^4 / 2; in the second half t - 2 runs -1..0 and w = 1 - (t - 2)^4 /
			/// 2, going from 0.5 to 1.
			/// </summary>
			public static float EaseInOut(float v0, float v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t * t * t : v0 - (v1 - v0) * 0.5f * ((t -= 2) * t * t * t - 2);
			}
			
			public static Vector2 EaseIn(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t * t * t;
			}
			
			public static Vector2 EaseOut(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v1 - v0) * ((t = t / d - 1) * t * t * t - 1);
			}
			
			public static Vector2 EaseInOut(Vector2 v0, Vector2 v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t * t * t : v0 - (v1 - v0) * 0.5f * ((t -= 2) * t * t * t - 2);
			}
			
			public static Vector3 EaseIn(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * (t /= d) * t * t * t;
			}
			
			public static Vector3 EaseOut(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v1 - v0) * ((t = t / d - 1) * t * t * t - 1);
			}
			
			public static Vector3 EaseInOut(Vector3 v0, Vector3 v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * t * t * t * t : v0 - (v1 - v0) * 0.5f * ((t -= 2) * t * t * t - 2);
			}
		}
		
		public static class Sinusoidal {
			/// <summary>
			/// Quarter cosine, w = 1 - cos(π/2 · t/d), about 0.293 at t = d/2.
			/// </summary>
			public static float EaseIn(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - Mathf.Cos(t * 0.5f * Mathf.PI / d));
			}
			
			/// <summary>
			/// Quarter sine, w = sin(π/2 · t/d), about 0.707 at t = d/2.
			/// </summary>
			public static float EaseOut(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * Mathf.Sin(t * 0.5f * Mathf.PI / d);
			}
			
			/// <summary>
			/// Half cosine, w = (1 - cos(π · t/d)) / 2, symmetric with w = 0.5 at t = d/2.
			/// </summary>
			public static float EaseInOut(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - (Mathf.Cos(t * Mathf.PI / d) + 1) * 0.5f);
			}
			
			public static Vector2 EaseIn(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - Mathf.Cos(t * 0.5f * Mathf.PI / d));
			}
			
			public static Vector2 EaseOut(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * Mathf.Sin(t * 0.5f * Mathf.PI / d);
			}
			
			public static Vector2 EaseInOut(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - (Mathf.Cos(t * Mathf.PI / d) + 1) * 0.5f);
			}
			
			public static Vector3 EaseIn(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - Mathf.Cos(t * 0.5f * Mathf.PI / d));
			}
			
			public static Vector3 EaseOut(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * Mathf.Sin(t * 0.5f * Mathf.PI / d);
			}
			
			public static Vector3 EaseInOut(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - (Mathf.Cos(t * Mathf.PI / d) + 1) * 0.5f);
			}
		}
		
		public static class Exponential {
			/// <summary>
			/// w = 2^(10(t/d - 1)): 2^-10 at t = 0, 1/32 at the midpoint, 1 at t = d.
			/// </summary>
			public static float EaseIn(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * Mathf.Pow(2, 10 * (t / d - 1));
			}
			
			/// <summary>
			/// w = 1 - 2^(-10 t/d): 0 at t = 0, 1 - 1/32 at the midpoint, 1 - 2^-10 at t = d.
			/// </summary>
			public static float EaseOut(float v0, float v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - Mathf.Pow(2, -10 * t / d));
			}
			
			/// <summary>
			/// With t scaled to 0..2, the first half uses 2^(10(t - 1)) / 2 and the second
			/// decrements t and uses (2 - 2^(-10t)) / 2; both give exactly 0.5 at t = d/2.
			/// </summary>
			public static float EaseInOut(float v0, float v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * Mathf.Pow(2, 10 * (t - 1)) : v0 - (v0 - v1) * 0.5f * (2 - Mathf.Pow(2, -10 * --t));
			}
			
			public static Vector2 EaseIn(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * Mathf.Pow(2, 10 * (t / d - 1));
			}
			
			public static Vector2 EaseOut(Vector2 v0, Vector2 v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - Mathf.Pow(2, -10 * t / d));
			}
			
			public static Vector2 EaseInOut(Vector2 v0, Vector2 v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * Mathf.Pow(2, 10 * (t - 1)) : v0 - (v0 - v1) * 0.5f * (2 - Mathf.Pow(2, -10 * --t));
			}
			
			public static Vector3 EaseIn(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * Mathf.Pow(2, 10 * (t / d - 1));
			}
			
			public static Vector3 EaseOut(Vector3 v0, Vector3 v1, float t, float d) {
				return v0 - (v0 - v1) * (1 - Mathf.Pow(2, -10 * t / d));
			}
			
			public static Vector3 EaseInOut(Vector3 v0, Vector3 v1, float t, float d) {
				return ( t /= d * 0.5f) < 1 ? v0 - (v0 - v1) * 0.5f * Mathf.Pow(2, 10 * (t - 1)) : v0 - (v0 - v1) * 0.5f * (2 - Mathf.Pow(2, -10 * --t));
			}
		}
	}
}
