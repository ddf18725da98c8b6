using UnityEngine;

namespace App
{
	/// <summary>
	/// プロジェクト共通利用する限定的なmath class
	/// </summary>
	public class Math
	{
		/// <summary>
		/// 小数点以下の誤差とすみなす精度
		/// </summary>
		public const float EPSILON = 0.000001f;

		/// <summary>
		/// y軸方向を表す定数
		/// </summary>
		public static readonly Vector3 DefaultUp = new Vector3(0f, 1f, 0f);

		/// <summary>
		/// floatのa値が0かどうかの判定フラグ
		/// </summary>
		/// <returns>True if near zero, otherwise false</returns>
		/// <param name="a">given float value</param>
		/// <param name="epsilon">Epsilon to judge</param>
		public static bool NearZero(float a, float epsilon = EPSILON)
		{
			// The bound is inclusive, so a value exactly equal to epsilon still counts as zero; a
			// negative epsilon makes this always false.
			return ( Mathf.Abs(a) <= epsilon );
		}

		/// <summary>
		/// vectorのMagnitudeが0かどうかの判定フラグ
		/// </summary>
		/// <returns>True if near zero, otherwise false</returns>
		/// <param name="vec">given vector value</param>
		/// <param name="epsilon">Epsilon to judge</param>
		public static bool Vector3NearZero(Vector3 vec, float epsilon = EPSILON)
		{
			// Compares the squared length against epsilon, so with the default 0.000001 any vector
			// shorter than 0.001 counts as zero.
			return ( Mathf.Abs(vec.sqrMagnitude) <= epsilon );
		}

		/// <summary>
		/// floatのa値とb値が等しいかどうか判定します
		/// </summary>
		/// <returns>True if near zero, otherwise false</returns>
		/// <param name="a">given float value</param>
		/// <param name="b">given float value to judge</param>
		/// <param name="epsilon">Epsilon to judge</param>
		public static bool NearEqual(float a, float b, float epsilon = EPSILON)
		{
			// Equality reduces to the difference being near zero, so the tolerance is absolute,
			// not relative to the size of a and b.
			return NearZero(a - b, epsilon);
		}

		/// <summary>
		/// 二乗値を取得します
		/// </summary>
		/// <returns>二乗値</returns>
		/// <param name="a">a乗値</param>
		public static float Sqr(float a)
		{
			return (a * a);
		}

		/// <summary>
		/// 目標値に向けて指定の値だけ値を変化させます
		/// </summary>
		public static float ChangeValueToTarget(float current, float target, float duration)
		{
			// Steps by at most duration and never overshoots: current 2, target 5, duration 4
			// gives 5, not 6. A negative duration moves away from target.
			if (current < target)
				return Mathf.Min(current + duration, target);
			else
				return Mathf.Max(current - duration, target);
		}

		/// <summary>
		/// targetの指定方向へのベクトルを取得します
		/// </summary>
		/// <returns>targetを指定方向へ射影したベクトル</returns>
		/// <param name="target">Target.</param>
		/// <param name="src">Source.</param>
		/// <param name="up">Up.</param>
		public static Vector3 GetHorizonVector(Vector3 target, Vector3 src, Vector3 up)
		{
			Vector3 direction = target - src;
			// Removing the projection onto up leaves only the part of the offset lying in the
			// plane normal to up; up need not be unit length for Vector3.Project.
			return direction - Vector3.Project(direction, up);
		}

		/// <summary>
		/// GetHorizonVector の指定方向軸がY軸時の短縮メソッド
		/// </summary>
		public static Vector3 GetHorizonVector(Vector3 target, Vector3 src)
		{
			return GetHorizonVector(target, src, Vector3.up);
		}

		/// <summary>
		/// targetのある指定方向へのの方向ベクトルを取得します
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="src">Source.</param>
		/// <param name="up">Up.</param>
		public static Vector3 GetHorizonDirection(Vector3 target, Vector3 src, Vector3 up)
		{
			// When target and src differ only along up this is a zero vector, and normalized
			// returns zero rather than failing.
			return GetHorizonVector(target, src, up).normalized;
		}

		/// <summary>
		/// GetHorizonDirection の指定方向軸がY軸時の短縮メソッド
		/// </summary>
		public static Vector3 GetHorizonDirection(Vector3 target, Vector3 src)
		{
			return GetHorizonDirection(target, src, Vector3.up);
		}

		/// <summary>
		/// targetのある指定方向へのの方向ベクトルを取得します
		/// 計算時のmagintudeも保持させます
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="src">Source.</param>
		/// <param name="length">Length</param>
		public static Vector3 GetHorizonDirectionAndLength(Vector3 target, Vector3 src, ref float length, Vector3 up)
		{
			Vector3 vec = GetHorizonVector(target, src, up);
			// Length is taken before normalizing, so it holds the in-plane distance, e.g. offset
			// (3, 7, 4) with up Y gives 5.
			length = vec.magnitude;
			return vec.normalized;
		}

		/// <summary>
		/// GetHorizonDirectionAndLength の指定方向軸がY軸時の短縮メソッド
		/// </summary>
		public static Vector3 GetHorizonDirectionAndLength(Vector3 target, Vector3 src, ref float length)
		{
			return GetHorizonDirectionAndLength(target, src, ref length, Vector3.up);
		}

		/// <summary>
		/// targetとsrcの位置関係からsrcからtargetの方向を取得します
		/// </summary>
		/// <param name="targetPosition">Target position.</param>
		/// <param name="srcPosition">Source position.</param>
		public static Vector3 GetDirectionToTarget(Vector3 targetPosition, Vector3 srcPosition, Vector3 up)
		{
			Vector3 direction = targetPosition - srcPosition;
			direction -= Vector3.Project(direction, up);

			// The squared length is tested, so in-plane distances under about 0.001 are treated as
			// no direction and yield zero.
			if (NearZero(direction.sqrMagnitude, EPSILON))
			{
				Debug.Log("target and src distance is 0.Cannot GetDirection ");
				return Vector3.zero;
			}

			direction.Normalize();
			return direction;
		}

		/// <summary>
		/// GetDirectionToTarget の指定方向軸がY軸時の短縮メソッド
		/// </summary>
		public static Vector3 GetDirectionToTarget(Vector3 targetPosition, Vector3 srcPosition)
		{
			return GetDirectionToTarget(targetPosition, srcPosition, Vector3.up);
		}

		/// <summary>
		/// XZ平面上での２点の位置の距離を取得
		/// </summary>
		public static float GetHorizonDistance(Vector3 target, Vector3 src)
		{
			return GetHorizonDistance(target, src, Vector3.up);
		}

		/// <summary>
		/// XZ平面上での２点の位置の距離を取得
		/// </summary>
		public static float GetHorizonDistance(Vector3 target, Vector3 src, Vector3 up)
		{
			Vector3 direction = target - src;
			direction -= Vector3.Project(direction, up);
			return direction.magnitude;
		}

		// ---------------------------------
		// Basic
		// ---------------------------------
		/// <summary>
		/// targetが単位時間あたりの角度回転によって回転した結果の方向ベクトルを取得
		/// </summary>
		/// <returns>The to target.</returns>
		/// <param name="targetPosition">Target position.</param>
		/// <param name="srcPosition">Source position.</param>
		/// <param name="nowDirection">Now direction.</param>
		/// <param name="up">Up.</param>
		/// <param name="speedRadian">Speed radian</param>
		public static Vector3 RotateToTarget(Vector3 targetPosition, Vector3 srcPosition, Vector3 nowDirection, Vector3 up, float speedRadian)
		{
			Vector3 direction = targetPosition - srcPosition;
			direction -= Vector3.Project(direction, up);

			// When the target sits straight above or below, the current direction is kept instead
			// of turning toward an undefined one.
			if (NearZero(direction.sqrMagnitude, EPSILON))
			{
				Debug.Log("target and src distance is 0.Cannot rotate ");
				return nowDirection;
			}

			direction.Normalize();
			// A max magnitude delta of 0 keeps the length of nowDirection; only its angle moves,
			// by at most speedRadian per call.
			direction = Vector3.RotateTowards(nowDirection, direction, speedRadian, 0.0f);

			return direction;
		}

		/// <summary>
		/// RotateToTarget の指定方向軸がY軸時の短縮メソッド
		/// </summary>
		public static Vector3 RotateToTarget(Vector3 targetPosition, Vector3 srcPosition, Vector3 nowDirection, float speedRadian)
		{
			return RotateToTarget(targetPosition, srcPosition, nowDirection, Vector3.up, speedRadian);
		}

		/// <summary>
		/// XZ平面上で２直線の交点を求めます
		/// </summary>
		/// <returns>The on lines xz.</returns>
		/// <param name="p1">P1.</param>
		/// <param name="d1">D1.</param>
		/// <param name="p2">P2.</param>
		/// <param name="d2">D2.</param>
		public static Vector3 CrossPointOnLinesXZ(Vector3 p1, Vector3 d1, Vector3 p2, Vector3 d2)
		{
			Vector3 crossPoint = Vector3.zero;
			// Lines are treated as slopes in XZ, so a direction with x equal to 0 divides by zero,
			// and parallel lines make p minus q zero in the next line.
			float p = d1.z / d1.x;
			float q = d2.z / d2.x;
			crossPoint.x = (p * p1.x - q * p2.x + p2.z - p1.z) / (p - q);
			crossPoint.y = 0f;
			crossPoint.z = p * (crossPoint.x - p1.x) + p1.z;

			return crossPoint;
		}

		/// <summary>
		/// XZ平面上で直線と点の最近傍点（最短距離の位置）を求める
		/// </summary>
		/// <param name="startPoint">開始近傍.</param>
		/// <param name="direction">直線のベクトル.</param>
		/// <param name="center">中心.</param>
		public static Vector3 NearestPointOnLineXZ(Vector3 startPoint, Vector3 direction, Vector3 center)
		{
			// Projecting the offset to center onto the line in XZ gives the foot of the
			// perpendicular from center.
			float t = Vector3Dot_XZ(center - startPoint, direction) / Vector3Dot_XZ(direction, direction);
			Vector3 nearest = startPoint + direction * t;
			nearest.y = 0f;
			return nearest;
		}

		/// <summary>
		/// ３次元上で直線と点の最近傍の距離を求める
		/// </summary>
		public static float DistancePointFromLine(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			Vector3 ap = p - a;
			float parallelogram = Vector3.Cross(ab, ap).magnitude;
			float ablength = ab.magnitude;
			// The cross product magnitude is the parallelogram area; dividing by the base gives
			// its height, the distance. a equal to b divides by zero.
			return parallelogram / ablength;
		}
		
		/// <summary>
		/// 与えられた座標から最も近い円周座標を返します
		/// </summary>
		/// <param name="position">Position.</param>
		/// <param name="vector">Vector.</param>
		/// <param name="center">Center.</param>
		/// <param name="radius">Radius.</param>
		public static Vector3 ClampCircle(Vector3 position, Vector3 vector, Vector3 center, float radius)
		{
			vector.y = 0f;
			position -= center;
			float magnitude = vector.magnitude;

			// A zero movement vector returns at once, which also avoids dividing by zero below.
			if (magnitude == 0)
			{
				return vector;
			}

			position.y = 0f;
			float magnitudePosition = position.magnitude;
			vector /= magnitude;
			if (magnitudePosition > 0f)
				position /= magnitudePosition;
			// The XZ dot product of the two unit vectors.
			float dot = Vector3Dot_XZ(position, vector);

			// Near 1 or at or below 0 the quadratic branch is skipped and the vector is scaled by
			// the radial gap instead.
			if (dot > 1f - Mathf.Epsilon || dot < Mathf.Epsilon)
			{
				vector *= radius - magnitudePosition;
			}
			else
			{
				float k = 0;

				// at^2 + bt + c=0の解は t = (-b ± √(b^2-4ac))/2a.
				// a = 1,
				// b = magnitudePosition*dot*2,
				// c = (magnitudePosition^2 - radius^2)

				float halfb = magnitudePosition * dot;
				// Takes the larger root of t^2 + 2bt + c = 0 with b the half coefficient; inside
				// the circle c is negative, so the root is real and positive.
				k = -halfb + Mathf.Sqrt(halfb * halfb - (magnitudePosition * magnitudePosition - radius * radius));
				vector.x *= k;
				vector.z *= k;
			}

			// The shifted position is not returned; only the scaled vector is.
			position += vector;
			return vector;
		}

		/// <summary>
		/// 原点から与えられた座標から最も近い円周座標を返します
		/// </summary>
		public static Vector3 ClampCircleFromOrigin(Vector3 position, Vector3 vector, float radius)
		{
			vector.y = 0f;
			float magnitude = vector.magnitude;

			if (magnitude == 0)
			{
				return vector;
			}
			position.y = 0f;
			float magnitudePosition = position.magnitude;
			vector /= magnitude;
			if (magnitudePosition > 0f)
				position /= magnitudePosition;
			float dot = Vector3Dot_XZ(position, vector);

			float k = 0;

			// at^2 + bt + c=0の解は t = (-b ± √(b^2-4ac))/2a.
			// a = 1,
			// b = magnitudePosition*dot*2,
			// c = (magnitudePosition^2 - radius^2)

			float halfb = magnitudePosition * dot;
			float sqrt = halfb * halfb - (magnitudePosition * magnitudePosition - radius * radius);

			// The same edge rule as in ClampCircle; it is checked before the outside-circle case.
			if (dot > 1f - Mathf.Epsilon || dot < Mathf.Epsilon)
			{
				vector *= radius - magnitudePosition;
			}
			else if (magnitudePosition > radius)
			{
				// Outside the radius the root may be imaginary, so no movement is returned.
				vector = Vector3.zero;
			}
			else
			{
				k = -halfb + Mathf.Sqrt(sqrt);
				vector.x *= k;
				vector.z *= k;
			}

			return vector;
		}

		/// <summary>
		/// XZ平面上でのVector3.Dot
		/// </summary>
		/// <returns>dot</returns>
		/// <param name="a">vector a.</param>
		/// <param name="b">vector b.</param>
		public static float Vector3Dot_XZ(Vector3 a, Vector3 b)
		{
			return (a.x * b.x + a.z * b.z);
		}

		/// <summary>
		/// Vector3 の Equalの独自実装
		/// </summary>
		/// <param name="target">Base Vector</param>
		/// <param name="second">Comparing Vector</param>
		/// <param name="sqrMagnitudePrecision">Precision.</param>
		public static bool AlmostEquals(Vector3 target, Vector3 second, float sqrMagnitudePrecision)
		{
			// The precision is compared against a squared length: pass 0.01 for a tolerance of
			// 0.1. The comparison is strict.
			return (target - second).sqrMagnitude < sqrMagnitudePrecision;
		}

		/// <summary>
		/// Vector2 の Equalの独自実装
		/// </summary>
		/// <param name="target">Base Vector</param>
		/// <param name="second">Comparing Vector.</param>
		/// <param name="sqrMagnitudePrecision">Precision.</param>
		public static bool AlmostEquals(Vector2 target, Vector2 second, float sqrMagnitudePrecision)
		{
			return (target - second).sqrMagnitude < sqrMagnitudePrecision;
		}

		/// <summary>
		///  Equals for Quaternion
		/// </summary>
		/// <param name="target">Base Quaternion.</param>
		/// <param name="second">Comparing Quaternion.</param>
		/// <param name="maxAngle">Precision.</param>
		public static bool AlmostEquals(Quaternion target, Quaternion second, float maxAngle)
		{
			// Quaternion.Angle is in degrees, so maxAngle is in degrees.
			return (Quaternion.Angle(target, second) < maxAngle);
		}
		/// <summary>
		///  Equalsr for Float
		/// </summary>
		/// <param name="target">Base float value.</param>
		/// <param name="second">given float value to judge</param>
		/// <param name="floatDiff">float value has Precision</param>
		public static bool AlmostEquals(float target, float second, float floatDiff)
		{
			return Mathf.Abs(target - second) < floatDiff;
		}
	}
}
