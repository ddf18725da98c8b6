/*
 * Merges the geometry of many BatchObjects that share one material into a single Mesh and draws it
 * at the origin. Objects are kept in a BatchObjectTree, whose vertex and triangle counts size the
 * merged buffers. CheckInsertMesh gates insertion by material and vertex limit, and CalculateBatch
 * must run after inserts or removals before the mesh reflects them.
 */
using UnityEngine;

namespace BatchManager
{

    public class BatchMesh
    {
        Material m_Material;
        Mesh m_BatchedMesh;
        BatchObjectTree m_BatchTree;

        public BatchMesh(Camera batchingCamera,Material material, bool sortOrder)
        {
            // 現在のmaterialを固定
            m_Material = material;
            // メッシュのインスタンスを生成
            m_BatchedMesh = new Mesh();
            // ソートのアルゴリズムを指定
            // 通常は順番にソート処理したいはずなので指定は不要だが現在は事前用意している
            m_BatchTree = new BatchObjectTree(batchingCamera, sortOrder);
        }

        public bool CheckInsertMesh(Material material, Vector3[] vertecis)
        {
            // Material must be the same instance, and the limit is strict: with 100 vertices
            // stored, a 4-vertex quad fits only if 104 is below meshVertexLimit.
            return (m_Material == material) && (vertecis.Length + m_BatchTree.vertexCount < BatchUtility.meshVertexLimit);
        }

        public void InsertBatchObject(BatchObject batchObject)
        {
            // ここでbatchのツリーではなく配列でも十分にいい気がする
            m_BatchTree.Insert(batchObject);
        }

        public void RemoveBatchObject(BatchObject batchObject)
        {
            m_BatchTree.Remove(batchObject);
        }

        public void CalculateBatch()
        {
            // 結合後の頂点数でバッファを確保する
            Vector3[] vertices = new Vector3[m_BatchTree.vertexCount];
            // Sizes come from the tree's counts, which must equal the totals of the stored objects
            // or the copy below overruns or leaves zeroed slots.
            Vector2[] uvs = new Vector2[m_BatchTree.vertexCount];
            // 三角形の描き方の指定。
            int[] triangles = new int[m_BatchTree.triangleCount];

            // ここではじめてループを回している
            // vertices配列と、頂点テーブルをもっている配列(triangles)のインデックスを別々に持つ
            int vertexIndex = 0;
            int triangleIndex = 0;

            BatchObjectTree.Iterator iterator = m_BatchTree.CreateIterator();
            // ここでツリーに格納しているBatchObjectを呼び出す
            BatchObject batchObject = iterator.First;
            while (!iterator.isEnd)
            {
                // インスタンスからデータを取ってきて配列でもっておく
                for (int t = 0; t < batchObject.Triangles.Length; t++)
                {
                    // Each object's local indices are shifted past the vertices already written:
                    // if the first quad wrote 4 vertices, the second quad's indices 0 to 3 become
                    // 4 to 7.
                    triangles[triangleIndex] = batchObject.Triangles[t] + vertexIndex;
                    triangleIndex++;
                }
                for (int v = 0; v < batchObject.Vertices.Length; v++)
                {
                    // The identity TRS matrix leaves the vertex as it is, so only Position moves
                    // it; the object's Scale is not applied here.
                    vertices[vertexIndex] = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one) * batchObject.Vertices[v];
                    vertices[vertexIndex] += batchObject.Position;
                    uvs[vertexIndex] = batchObject.Uvs[v];
                    vertexIndex++;
                }
                batchObject = iterator.Next;
            }

            // #########
            // ##　ここではじめてメッシュを作成して描画する
            // #########
            m_BatchedMesh.Clear();
            m_BatchedMesh.vertices = vertices;
            m_BatchedMesh.uv = uvs;
            // 結合したメッシュの頂点情報を渡す
            m_BatchedMesh.triangles = triangles;
            // GPUにメッシュの頂点情報を送る。falseなのでCPU側のデータも保持したまま
			m_BatchedMesh.UploadMeshData (false);
        }

        /// <summary>
        /// Graphics.DrawMesh only submits the mesh for the current frame, so this has to be called
        /// every frame to stay visible.
        /// </summary>
        public void DrawBatch(int layer)
        {
            // メッシュがなければ描画しない
            if (m_BatchedMesh == null)
            {
                return;
            }

            // 原点で描画できるようにする。
            Graphics.DrawMesh(m_BatchedMesh, Matrix4x4.identity, m_Material, layer);
        }

    }

}
