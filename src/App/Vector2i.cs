/*
 * Serializable integer x/y pair, so Unity can show and save it in components.
 */
using UnityEngine;

namespace App {
	[System.Serializable]
	public struct Vector2i {
		public int x;
		public int y;
		public Vector2i(int _x, int _y) {
			x = _x;
			y = _y;
		}
	};
}
