/*
 * Merges objects sharing one material into a skinned mesh in which each object is tied wholly to
 * its own bone, the object's rootTransform, so moving that transform moves its piece without
 * rebuilding. CalculateBatch rebuilds vertices, bone weights, bones and bind poses together and
 * hands them to a SkinnedMeshRenderer on a GameObject made in the constructor; that renderer does
 * the drawing, and DrawBatch does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BatchManager {
	public class SkinnedBatchMesh : IBatchMesh {

		private Material m_Material;
		private Mesh m_BatchedMesh;
		private BatchObjectTree m_BatchTree;
        private SkinnedMeshRenderer m_skinnedMeshRenderer;

        public SkinnedBatchMesh(Camera batchingCamera, Material material, bool sortOrder) {
			m_Material = material;
            m_BatchedMesh = new Mesh();
			m_BatchTree = new BatchObjectTree(batchingCamera, sortOrder);

            GameObject gameObj = new GameObject("SkinnedBatchMesh");
			m_skinnedMeshRenderer = gameObj.AddComponent<SkinnedMeshRenderer>();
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
			
			List<Transform> bones = new List<Transform>();
			List<Vector3> offsets = new List<Vector3>();

			Vector3[] vertices = new Vector3[m_BatchTree.vertexCount];
			Vector2[] uvs = new Vector2[m_BatchTree.vertexCount];
			int[] triangles = new int[m_BatchTree.triangleCount];
			BoneWeight[] bw = new BoneWeight[m_BatchTree.vertexCount];

			int cur_vertex = 0;
			int cur_triangle = 0;

			BatchObjectTree.Iterator it = m_BatchTree.CreateIterator();
			BatchObject batch_object = it.First;
			while (!it.isEnd) {

				for (int t = 0; t < batch_object.Triangles.Length; t++) {
					triangles[cur_triangle] = batch_object.Triangles[t] + cur_vertex;
					cur_triangle++;
				}
				for (int v = 0; v < batch_object.Vertices.Length; v++) {
					// Position is added here, and the inverse bind pose takes the vertex back into
					// the bone's space.
					vertices[cur_vertex] = batch_object.Vertices[v] + batch_object.Position;
					uvs[cur_vertex] = batch_object.Uvs[v];

					// bones.Count is read before this object's bone is added below, so every
					// vertex of the k-th object walked is bound to bone k with full weight.
					bw[cur_vertex].boneIndex0 = bones.Count;
					bw[cur_vertex].boneIndex1 = 0;
					bw[cur_vertex].boneIndex2 = 0;
					bw[cur_vertex].boneIndex3 = 0;
					bw[cur_vertex].weight0 = 1f;
					bw[cur_vertex].weight1 = 0f;
					bw[cur_vertex].weight2 = 0f;
					bw[cur_vertex].weight3 = 0f;

					cur_vertex++;
				}

				// Each object here must be a SkinnedBatchObject; any other type makes the cast
				// null and the next line throw.
				SkinnedBatchObject skinnedObject = batch_object as SkinnedBatchObject;				
				bones.Add(skinnedObject.rootTransform);
				offsets.Add(skinnedObject.Position);

				batch_object = it.Next;
			}

			// Bind pose i undoes object i's Position: with Position (2,0,0), a vertex (1,0,0) is
			// stored as (3,0,0) and returned to (1,0,0) relative to its bone.
			Matrix4x4[] bindPoses = new Matrix4x4[bones.Count];
			for (int i = 0; i < bindPoses.Length; ++i) {
				bindPoses[i] = Matrix4x4.TRS(offsets[i], Quaternion.identity, Vector3.one).inverse;
			}

			m_BatchedMesh.Clear();
			m_BatchedMesh.vertices = vertices;
			m_BatchedMesh.uv = uvs;
			m_BatchedMesh.triangles = triangles;
			m_BatchedMesh.bindposes = bindPoses;
			m_BatchedMesh.boneWeights = bw;
			m_BatchedMesh.UploadMeshData(false);

			// bones, bind poses and boneIndex0 values share one order, so index k refers to the
			// same object in all three.
			m_skinnedMeshRenderer.bones = bones.ToArray();
			m_skinnedMeshRenderer.sharedMesh = m_BatchedMesh;
			m_skinnedMeshRenderer.sharedMaterial = m_Material;


		}

		public void DrawBatch(int layer) {

		}
	}
}
