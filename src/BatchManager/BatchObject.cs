/*
 * Carries the vertices, UVs, triangle indices, material and world offset of one piece of geometry
 * to be merged. The arrays are stored as passed, not copied. Each instance takes a fresh id from a
 * shared static counter.
 */
using UnityEngine;

namespace BatchManager
{
    public class BatchObject
    {
        public Material Material;
        public Vector3 Scale;

        public Vector3[] Vertices;
        public Vector2[] Uvs;
        public int[] Triangles;

        // バッチ化して演算した後に座標を補正をかける
        public Vector3 Position;

        public Color Colors = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        public float distance;

        public uint uniqueId { get; private set; }
        private static uint uniqueCount = 0;

        // コンストラクタ
        // フィールドが出力して演算した際のデータをここで受け取っておく。
        public BatchObject(Vector3[] _vertices, Vector2[] _uvs, int[] _triangles, Material _material, Vector3 _position, Vector3 _localScale)
        {
            Vertices = _vertices;
            Uvs = _uvs;
            Triangles = _triangles;
            Position = _position;

            Material = _material;
            Scale = _localScale;
            // Pre-increment makes the first id 1; the counter is shared with SkinnedBatchObject
            // and wraps to 0 after uint.MaxValue.
            uniqueId = ++uniqueCount;
        }

    }

	// スキンメッシュ用のバッチオブジェクト
    public class SkinnedBatchObject : BatchObject
    {
		public Transform rootTransform;

		/// <summary>
		/// Scale is fixed at Vector3.one here.
		/// </summary>
		public SkinnedBatchObject(Vector3[] _vertices, Vector2[] _uvs, int[] _triangles, Vector3 position, Transform transform, Material material) : base(_vertices, _uvs, _triangles, material, position, Vector3.one)
        {
			this.rootTransform = transform;
        }
    }
}
