/*
 * Merges every BatchObject sharing one material into a single mesh drawn in the space of a root
 * transform. Objects live in a BatchObjectTree, so CalculateBatch writes them in camera-distance
 * order; it must run after inserts or removals before DrawBatch shows them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BatchManager {
	public class MaterialBatchMesh : IBatchMesh {

		private Material m_Material;
		private Mesh m_BatchedMesh;
		private Transform m_RootTransform;

		private BatchObjectTree m_BatchTree;

		public MaterialBatchMesh(Camera batchingCamera, Material material, Transform root, bool sortOrder) {
			m_Material = material;
			m_BatchedMesh = new Mesh();
			m_BatchTree = new BatchObjectTree(batchingCamera, sortOrder);
			m_RootTransform = root;
		}

		public Mesh mesh {
			get {
				return m_BatchedMesh;
			}
		}

		public Material material {
			get {
				return m_Material;
			}
		}

		/// <summary>
		/// Strict limit: with 64000 vertices stored, a 1000-vertex object makes 65000 and is
		/// refused.
		/// </summary>
		public bool CheckInsertMesh(BatchObject batchObject) {
			return m_Material == batchObject.Material && batchObject.Vertices.Length + m_BatchTree.vertexCount < BatchUtility.meshVertexLimit;
		}

		public void InsertBatchObject(BatchObject batchObject) {
			m_BatchTree.Insert(batchObject);
		}

		public bool HasBatchObject(BatchObject batchObject) {
			return m_BatchTree.Has(batchObject);
		}

		public void RemoveBatchObject(BatchObject batchObject) {
			m_BatchTree.Remove(batchObject);
		}

		public void CalculateBatch() {
			// Buffers are sized from the tree's running totals, which the walk below fills.
			Vector3[] vertices = new Vector3[m_BatchTree.vertexCount];
			Vector2[] uvs = new Vector2[m_BatchTree.vertexCount];
			Color32[] colors = new Color32[m_BatchTree.vertexCount];
			int[] triangles = new int[m_BatchTree.triangleCount]; 

			int cur_vertex = 0;
			int cur_triangle = 0;
			int count = 0;

			BatchObjectTree.Iterator it = m_BatchTree.CreateIterator();
			BatchObject batch_object = it.First;
			while (!it.isEnd) {
				for (int t = 0; t < batch_object.Triangles.Length; t++) {
					// Indices are shifted by the vertices already written: if the first object had
					// 24 vertices, the second's index 0 becomes 24.
					triangles[cur_triangle] = batch_object.Triangles[t] + cur_vertex;
					cur_triangle++;
				}
				for (int v = 0; v < batch_object.Vertices.Length; v++) {
					vertices[cur_vertex] = batch_object.Vertices[v];
					// Scale is applied per axis before the Position offset; no rotation is
					// applied.
					vertices[cur_vertex].x *= batch_object.Scale.x;
					vertices[cur_vertex].y *= batch_object.Scale.y;
					vertices[cur_vertex].z *= batch_object.Scale.z;
					vertices[cur_vertex] += batch_object.Position;

					uvs[cur_vertex] = batch_object.Uvs[v];
					// Every vertex of an object gets that object's single Colors value.
					colors[cur_vertex] = batch_object.Colors;

					cur_vertex++;
				}
				count++;
				batch_object = it.Next;
			}
				
			m_BatchedMesh.Clear();
			m_BatchedMesh.vertices = vertices;
			m_BatchedMesh.uv = uvs;
			m_BatchedMesh.triangles = triangles;
			m_BatchedMesh.colors32 = colors;
			m_BatchedMesh.UploadMeshData(false);

			m_BatchTree.vertexUpdate(vertices.Length);
			m_BatchTree.triangleUpdate(triangles.Length);

			// A mismatch between walked and stored objects is only logged.
			if (count != m_BatchTree.nodeCount) {
				Debug.LogWarning("MaterialBatchMesh Calculated :" + count + " Registed Total:" + m_BatchTree.nodeCount);
			}
		}

		public void DrawBatch(int layer) {
			if (m_BatchedMesh == null) {
				return;
			}
			// Vertices are offsets in the root's local space; its localToWorldMatrix places the
			// whole mesh.
			Graphics.DrawMesh(
				m_BatchedMesh,
				m_RootTransform.localToWorldMatrix,
				m_Material,
				layer
			);
		}
	}
}
