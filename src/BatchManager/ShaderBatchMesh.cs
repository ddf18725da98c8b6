/*
 * Batches every object whose material uses one shader, keeping a separate block, with its own tree
 * and mesh, for each main texture. InsertBatchObject finds or creates the block for the object's
 * texture, and CalculateBatch rebuilds each block's mesh and also merges them all into the mesh
 * property. DrawBatch draws the block meshes one by one with m_Material, swapping _MainTex per
 * draw, so one material serves all textures.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BatchManager {
	public class ShaderBatchMesh : IBatchMesh {

		/// <summary>
		/// One texture's share of the batch; blocks form a singly linked list through Child, newest
		/// first.
		/// </summary>
		private class BatchPropertyBlock {
			public Texture MainTexture;
			public BatchObjectTree BatchTree;
			public Mesh BatchedMesh;
			public BatchPropertyBlock Child;

            public BatchPropertyBlock(Camera batchingCamera, Texture mainTexture, bool sortOrder) {
                MainTexture = mainTexture;
                BatchTree = new BatchObjectTree(batchingCamera, sortOrder);
                BatchedMesh = new Mesh();
			}
		}

		private Mesh m_BatchedMesh;
        private Camera m_BatchingCamera;
        private Material m_Material;
		private BatchPropertyBlock m_RootBlock;
		private int m_propertyBlockCount;
        private bool m_sortOrder;

        public ShaderBatchMesh(Camera batchingCamera, Material material, bool sortOrder) {
            m_BatchingCamera = batchingCamera;
            m_Material = material;
            m_BatchedMesh = new Mesh();
            m_sortOrder = sortOrder;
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

		public bool CheckInsertMesh(BatchObject batchObject) {
			if (batchObject.Material.shader != m_Material.shader) {
				return false;
			}

			// Every block is merged into m_BatchedMesh, so the limit holds for all blocks together.
			int vertexCount = batchObject.Vertices.Length;
			for (BatchPropertyBlock block = m_RootBlock; block != null; block = block.Child) {
				vertexCount += block.BatchTree.vertexCount;
			}

			return vertexCount < BatchUtility.meshVertexLimit;
		}

		public bool HasBatchObject(BatchObject batchObject) {
			bool hasObject = false;
			BatchPropertyBlock block = GetBatchPropertyBlock(batchObject.Material);
			if (block != null) {
				hasObject = block.BatchTree.Has(batchObject);
			}
			return hasObject;
		}

		public void InsertBatchObject(BatchObject batchObject) {
			
			// Blocks are matched by main texture alone, so two materials with the same texture
			// share a block.
			BatchPropertyBlock block = GetBatchPropertyBlock(batchObject.Material);
			if (block == null) {
                block = new BatchPropertyBlock(m_BatchingCamera, batchObject.Material.mainTexture, m_sortOrder);
				// New blocks go to the head of the list, and the count later sizes the combine
				// array. A block emptied by removals stays in the list.
				block.Child = m_RootBlock;
				m_RootBlock = block;
				m_propertyBlockCount++;
			}
			block.BatchTree.Insert(batchObject);
		}

		public void RemoveBatchObject(BatchObject batchObject) {
			BatchPropertyBlock block = GetBatchPropertyBlock(batchObject.Material);
			if (block != null) {
				block.BatchTree.Remove(batchObject);
			}
		}

		public void CalculateBatch() {
			
			BatchPropertyBlock block = m_RootBlock;

			int cur_vertex = 0;
			int cur_triangle = 0;

			block = m_RootBlock;

			while (block != null) {

				// Each block mesh is built on its own, so indices restart at zero per block.
				cur_vertex = 0;
				cur_triangle = 0;

				Vector3[] vertices = new Vector3[block.BatchTree.vertexCount];
				Vector2[] uvs = new Vector2[block.BatchTree.vertexCount];
				int[] triangles = new int[block.BatchTree.triangleCount];

				BatchObjectTree.Iterator it = block.BatchTree.CreateIterator();
				BatchObject batch_object = it.First;
				while (!it.isEnd) {
					for (int t = 0; t < batch_object.Triangles.Length; t++) {
						triangles[cur_triangle] = batch_object.Triangles[t] + cur_vertex;
						cur_triangle++;
					}
					for (int v = 0; v < batch_object.Vertices.Length; v++) {
						// Only Position offsets the vertex here; Scale is not applied.
						vertices[cur_vertex] = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one) * batch_object.Vertices[v];
						vertices[cur_vertex] += batch_object.Position;
						uvs[cur_vertex] = batch_object.Uvs[v];
						cur_vertex++;
					}
					batch_object = it.Next;
				}

				block.BatchedMesh.Clear();
				block.BatchedMesh.vertices = vertices;
				block.BatchedMesh.uv = uvs;
				block.BatchedMesh.triangles = triangles;
				block.BatchedMesh.UploadMeshData(false);

				block = block.Child;
			}

            // One entry per block, in list order; the block meshes already hold final positions,
            // hence identity transforms.
            CombineInstance[] combineInstances = new CombineInstance[m_propertyBlockCount];
			block = m_RootBlock;
			int batchIndex = 0;
			while (block != null) {
				combineInstances[batchIndex] = new CombineInstance();
				combineInstances[batchIndex].mesh = block.BatchedMesh;
				combineInstances[batchIndex].transform = Matrix4x4.identity;
				batchIndex++;
				block = block.Child;
			}
				
			// mergeSubMeshes true folds all blocks into one submesh; useMatrices false ignores the
			// transforms.
			m_BatchedMesh.CombineMeshes(combineInstances, true, false);
		}

		public void DrawBatch(int layer) {

			BatchPropertyBlock block = m_RootBlock;
			MaterialPropertyBlock property = new MaterialPropertyBlock();

			int count = 0;
			while (block != null) {
				
				property = new MaterialPropertyBlock();
				property.SetTexture("_MainTex", block.MainTexture);
				
				// Each block mesh is drawn with an identity matrix for the batching camera only,
				// submesh 0, with the block's texture overriding _MainTex; the combined mesh is
				// not drawn here.
				Graphics.DrawMesh(
					block.BatchedMesh,
					Matrix4x4.identity,
					m_Material,
					layer,
                    m_BatchingCamera,
					0,
					property
				);

				block = block.Child;
				count++;
			}
		}

		/// <summary>
		/// Linear walk from the head comparing textures by reference; returns null when no block
		/// has the material's main texture.
		/// </summary>
		private BatchPropertyBlock GetBatchPropertyBlock(Material material) {

			BatchPropertyBlock result = m_RootBlock;
			while (result != null) {

				if (result.MainTexture == material.mainTexture) {
					break;
				}
				result = result.Child;
			}
			return result;
		}
	}
}
