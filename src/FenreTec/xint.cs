/*
 * Stores an int as x, the value XORed with a mask m drawn from a shared Xorshift, and decodes it
 * as x ^ m. Operators and conversions decode their operands and compute in plain int arithmetic.
 * Operations between two xints wrap the result in a new instance with a fresh mask, while
 * operations mixing xint and int return a plain int. Equality, hashing and ordering all use
 * decoded values, so instances with different masks but the same value compare equal.
 */
using UnityEngine;
using System;

namespace FenreTec
{
    /// <summary>
    /// xored integer
    /// </summary>
    [System.Serializable]
    public sealed class xint
        : IComparable, IComparable<xint>
    {
        /// <summary>
        /// Both halves are serialized, so a saved instance decodes to the same value after loading.
        /// </summary>
        [SerializeField]
        int x;
        [SerializeField]
        int m;

		// 乱数生成用
		static Xorshift xorshift = new Xorshift();

		/// <summary>
		/// 等値比較関数 ( ==演算子 )
		/// </summary>
		/// <param name="obj">比較対象</param>
		/// <returns>結果</returns>
        public override bool Equals(object obj)
        {
			// null判定
			if (obj == null)
			{
				// falseを返す
				return false;
			}
			else // if( obj == null )
			{
				// 型の一致を確認
				if (GetType() != obj.GetType())
				{
					// falseを返す
					return false;
				}
			}

			// 型変換
			xint val = (xint)obj;
			// 値を比較する
            return ((x ^ m) - (val.x ^ val.m)) == 0;
        }

		/// <summary>
		/// ハッシュ取得
		/// </summary>
		/// <returns>結果</returns>
        public override int GetHashCode()
        {
            // Hashes the decoded value, so equal values hash alike whatever their masks.
            return x ^ m;
        }

		/// <summary>
		/// 比較関数
		/// </summary>
		/// <param name="val">右辺</param>
		/// <returns>結果</returns>
        public int CompareTo(object val)
        {
			// 型の一致を確認
			if (val == null || GetType() != val.GetType())
			{
				// 例外をスローする
				throw new ArgumentException();
			}

			// 型変換置き換えて呼び出し
			return CompareTo((xint)val);
        }

		/// <summary>
		/// 比較関数
		/// </summary>
		/// <param name="val">右辺</param>
		/// <returns>結果</returns>
        public int CompareTo(xint val)
        {
			// 有効判定
			if (val == (xint)null)
			{
				// 例外をスローする
				throw new ArgumentNullException();
			}

			// 正しい値を返す
			return (x ^ m) - (val.x ^ val.m);
        }
        
        public int intValue {
            // Decoding needs both fields; x alone holds only the masked form.
            get { return x ^ m; }
        }

		/// <summary>
		/// 文字列化
		/// </summary>
		/// <returns>文字列</returns>
        public override string ToString()
        {
			return string.Format( "{0}", x ^ m );
        }

		// 加算演算子
        public static xint operator +(xint a, xint b) {
			// The sum is computed in int and wraps on overflow before widening to long, so the
			// long constructor always gets a value within int range.
			return new xint(
				(long)((a.x ^ a.m) + (b.x ^ b.m))
			);
        }

        public static int operator +(xint a, int b)
        {
            // Mixed forms return int rather than xint, so the result is not masked.
            return (a.x ^ a.m) + b;
        }

        public static int operator +(int a, xint b)
		{
			return a + (b.x ^ b.m);
        }
        
		// 減算演算子
        public static xint operator -(xint a, xint b) {
			return new xint(
				(long)((a.x ^ a.m) - (b.x ^ b.m))
			);
        }

        public static int operator -(xint a, int b)
        {
            return (a.x ^ a.m) - b;
        }

        public static int operator -(int a, xint b)
		{
			return a - (b.x ^ b.m);
        }
        
		// 乗算演算子
        public static xint operator *(xint a, xint b) {
			return new xint(
				(long)((a.x ^ a.m) * (b.x ^ b.m))
			);
        }

        public static int operator *(xint a, int b)
        {
            return (a.x ^ a.m) * b;
        }

        public static int operator *(int a, xint b)
		{
			return a * (b.x ^ b.m);
        }
        
		// 除算演算子
        public static xint operator /(xint a, xint b) {
			// Integer division truncates toward zero and throws DivideByZeroException when b
			// decodes to zero; the same holds for the % operators.
			return new xint(
				(long)((a.x ^ a.m) / (b.x ^ b.m))
			);
        }

        public static int operator /(xint a, int b)
        {
            return (a.x ^ a.m) / b;
        }

        public static int operator /(int a, xint b)
		{
			return a / (b.x ^ b.m);
        }
        
		// 剰余演算子
        public static xint operator %(xint a, xint b) {
			return new xint(
				(long)((a.x ^ a.m) % (b.x ^ b.m))
			);
        }

        public static int operator %(xint a, int b)
        {
            return (a.x ^ a.m) % b;
        }

        public static int operator %(int a, xint b)
		{
			return a % (b.x ^ b.m);
        }
        
		// 真偽演算子
        public static bool operator true(xint a) {
			// x equals m exactly when the decoded value is zero, so this is true for every nonzero
			// value; the false and ! operators use the same test.
			return (a.x != a.m);
        }
        
		// 偽演算子
        public static bool operator false(xint a) {
			return (a.x == a.m);
        }
        
		// インクリメント演算子
        public static xint operator ++(xint a) {
			// Returns a new instance with a new mask; applied to a variable, ++ rebinds it, and
			// other references to the old instance keep the old value.
			xint b = new xint(
				(long)((a.x ^ a.m) + 1)
			);
			return b;
        }
        
		// デクリメント演算子
        public static xint operator --(xint a) {
			xint b = new xint(
				(long)((a.x ^ a.m) - 1)
			);
			return b;
        }
        
        // 单项运算符
		public static xint operator +(xint a) {
			return new xint(
				(long)(a.x ^ a.m)
			);
        }
        
        // 单项运算符
        public static xint operator -(xint a) {
			return new xint(
				(long)(-(a.x ^ a.m))
			);
        }
        
        // 单项运算符
        public static xint operator ~(xint a) {
			return new xint(
				(long)(~(a.x ^ a.m))
			);
        }
        
        // 单项运算符
        public static bool operator !(xint a) {
			return a.x == a.m;
        }
        
		// 论理積演算子
        public static xint operator &(xint a, xint b) {
			return new xint(
				(long)((a.x ^ a.m) & (b.x ^ b.m))
			);
        }

        public static int operator &(xint a, int b)
        {
            return (a.x ^ a.m) & b;
        }

        public static int operator &(int a, xint b)
		{
			return a & (b.x ^ b.m);
        }

		// 論理和演算子
        public static xint operator |(xint a, xint b) {
			return new xint(
				(long)((a.x ^ a.m) | (b.x ^ b.m))
			);
        }

        public static int operator |(xint a, int b)
        {
            return ((a.x ^ a.m) | b);
        }

		public static int operator |(int a, xint b)
		{
			return (a | (b.x ^ b.m));
        }

        // 排他的論理和演算子
        public static xint operator ^(xint a, xint b) {
			return new xint(
				(long)((a.x ^ a.m) ^ (b.x ^ b.m))
			);
        }

        public static int operator ^(xint a, int b) 
        {
            return (a.x ^ a.m) ^ b;
        }
        
		public static int operator ^(int a, xint b)
		{
			return a ^ (b.x ^ b.m);
        }

        // 右シフトの演算子
        public static xint operator >>(xint a, int b) {
			// C# uses only the low five bits of an int shift count, so shifting by 33 acts like
			// shifting by 1.
			return new xint(
				(long)((a.x ^ a.m) >> b)
			);
        }

        // 左シフトの演算子
        public static xint operator <<(xint a, int b) {
			return new xint(
				(long)((a.x ^ a.m) << b)
			);
        }

		/// <summary>
		/// xint表現へ暗黙キャスト
		/// </summary>
		/// <param name="value">キャスト対象</param>
		/// <returns>結果</returns>
        public static implicit operator xint(int value)
		{
            return new xint((long)value);
        }
        
        public static implicit operator xint(double value) 
        {
            // Goes through the decimal constructor, so 2.9 becomes 2 and -2.9 becomes -2; NaN or
            // infinity throw when converted to decimal.
            return new xint(value);
        }

        public static implicit operator xint(decimal value) 
        {
            return new xint(value);
        }

		/// <summary>
		/// 元の型へ明示キャスト
		/// </summary>
		/// <param name="a">キャスト対象</param>
		/// <returns>結果</returns>
        public static explicit operator int(xint a) 
        {
            return a.x ^ a.m;
        }

        public static explicit operator double(xint a) 
        {
            // Returns the decoded int widened, so a fraction is never kept.
            return a.x ^ a.m;
        }
        
        public static explicit operator decimal(xint a) 
        {
                        return a.x ^ a.m;
        }

		/// <summary>
		/// 等価演算子
		/// </summary>
		/// <param name="a">左辺</param>
		/// <param name="b">右辺</param>
		/// <returns>判定</returns>
        public static bool operator ==(xint a, xint b)
        {
			// NULL判定
			if ((object)a == null)
			{
				// NULL判定を返す
				return (object)b == null;
            }
            
			// 等値チェックを返す
			return a.Equals((object)b);
        }
        
		/// <summary>
		/// 非等価演算子
		/// </summary>
		/// <param name="a">左辺</param>
		/// <param name="b">右辺</param>
		/// <returns>判定</returns>
        public static bool operator !=(xint a, xint b)
        {
			// Built on ==, which treats two nulls as equal and a single null as unequal.
			return !(a == b);
        }
        
		/// <summary>
		/// 小なり演算子
		/// </summary>
		/// <param name="a">左辺</param>
		/// <param name="b">右辺</param>
		/// <returns>判定</returns>
        public static bool operator <(xint a, xint b)
        {
			// NULL判定
			if ((object)a == null)
			{
				// 例外スロー
				throw new ArgumentNullException();
			}

			// 比較演算の結果を返す
			return a.CompareTo(b) < 0;
        }

		/// <summary>
		/// 大なり演算子
		/// </summary>
		/// <param name="a">左辺</param>
		/// <param name="b">右辺</param>
		/// <returns>判定</returns>
        public static bool operator >(xint a, xint b)
        {
			// 逆順評価
			return b < a;
        }
        
		/// <summary>
		/// 以下演算子(A &lt;= B)
		/// </summary>
		/// <param name="a">左辺</param>
		/// <param name="b">右辺</param>
		/// <returns>判定</returns>
        public static bool operator <=( xint a, xint b ) {
			// NULL判定
			if ( (object)a == null )
			{
				// 例外スロー
				throw new ArgumentNullException();
			}
	
			// 比較演算の結果を返す
			return a.CompareTo( b ) <= 0;
        }

		/// <summary>
		/// 以上演算子
		/// </summary>
		/// <param name="a">左辺</param>
		/// <param name="b">右辺</param>
		/// <returns>判定</returns>
        public static bool operator >=( xint a, xint b ) {
			// 逆順評価
			return b <= a;
        }
		/// <summary>
		/// Both long and double inputs go through the decimal constructor and share its truncation
		/// and range check.
		/// </summary>
		public xint (long value) : this ((decimal)value) {}
		public xint (double value) : this ((decimal)value) {}
		public xint (decimal value) {
			// Every construction advances the shared static generator to get this instance's mask.
			this.m = (int)(xorshift.Next ());
			// The cast truncates toward zero and throws OverflowException outside int range; XOR
			// with m then stores the masked form.
			x = ((int)value) ^ m;
		}
		/// <summary>
		/// Zero is stored with x equal to m, which the true and false operators read as zero.
		/// </summary>
		public xint () : this (0L) {}
    }
}
