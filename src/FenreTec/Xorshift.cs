/*
 * xorshift128 pseudo-random generator over four uint words. The seed's high and low halves fill x
 * and y, z is fixed, and w = x ^ z. Each Next call shifts the words down and returns the new w.
 * The parameterless constructor seeds from DateTime.Now.Ticks, so instances created in the same
 * tick produce the same sequence.
 */
using System;

namespace FenreTec {
	/// <summary>
	/// http://ja.wikipedia.org/wiki/Xorshift
	/// </summary>
	public class Xorshift {
		uint x;
		uint y;
		uint z;
		uint w;
		
		public Xorshift() : this((ulong)DateTime.Now.Ticks) {}

		public Xorshift(ulong seed) {
			this.x = (uint)((seed >> 32) & 0xffffffff);
			this.y = (uint)(seed & 0xffffffff);
			this.z = 521288629;
			this.w = x ^ z;
		}
		
		/// <summary>
		/// 0xffffffffが上限
		/// </summary>
		public uint Next() {
			var t = x ^ (x << 11);
			x = y;
			y = z;
			z = w;
			return w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
		}
	}
}
