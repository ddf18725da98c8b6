/*
 * Supplies the vertex cap the batch meshes check, and builds a unit-scale BatchObject from a
 * mesh's arrays.
 */
using UnityEngine;

namespace BatchManager {
	public class BatchUtility {
		public static readonly int meshVertexLimit = 65000;

		public static BatchObject CreateBatchObject(Mesh mesh, Material material, Vector3 position) {
			return new BatchObject(
				mesh.vertices, 
				mesh.uv, 
				mesh.triangles,
				material,
				position,
				Vector3.one
			);
		}
	}
}
