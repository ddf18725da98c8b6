/*
 * Keeps an array of batch meshes and puts each BatchObject into the first mesh whose
 * CheckInsertMesh accepts it. When none accepts it, the array grows and a new MaterialBatchMesh is
 * appended. Add and remove can rebuild the touched mesh at once, or leave the rebuild to
 * CalculateBatch, which rebuilds every mesh. The RefreshBatchMesh hook runs after each rebuild.
 * ClearBatch passes every mesh to the RemoveBatchMesh hook before emptying the array, so
 * subclasses attach their output through these hooks. Awake must have run before any call, because
 * the array starts null.
 */
using UnityEngine;

namespace BatchManager
{
    /// レイヤーを指定して動的にメッシュを表示、更新する
    /// これがないとバッチ化できない。
    // タップした時に動的にメッシュを表示、更新させる。
    public class BatchDrawerBase : MonoBehaviour
    {
		// バッチメッシュの生成に渡すカメラ
        [SerializeField] protected Camera m_MainCamera;
		// 動的なソートの方法を設定した。通常はこのままー
        [SerializeField] protected bool m_SortType;
		// バッチ化したメッシュの配列
        protected IBatchMesh[] m_BatchMeshs;
		// いくつだしているのかをメモしておく（デバッグ処理につかう）
        protected int m_Counter;

        public BatchDrawerBase()
        {
		}
		// 起動時にバッチの配列を用意する。
        void Awake()
        {
			// 宣言しているメッシュを空で初期化して0で初期化する。
            m_BatchMeshs = new IBatchMesh[0];
            // Counts additions since Awake or the last ClearBatch; RemoveBatch leaves it
            // unchanged.
            m_Counter = 0;
            // Runs after the array exists, so an override already sees an empty, usable array.
            OnAwake();
        }

        protected virtual void OnAwake()
        {

        }
		// ここでマテリアルとマテリアルごとにテクスチャのみで結合する場合にバッチ化する
        public void AddBatch(BatchObject batchObject, bool refresh)
        {
			// バッチのインデックス
			var batchMeshIndex = -1;
			IBatchMesh batchMesh = null;
			// メッシュの中をループさせる
			for (int i = 0; i < m_BatchMeshs.Length; i++) {
				//　マテリアルチェック、頂点数チェックにひっかかると追加できない
				if (m_BatchMeshs [i].CheckInsertMesh (batchObject)) {
					// ここでバッチオブジェクトにメッシュが組み込める
					batchMeshIndex = i;
					batchMesh = m_BatchMeshs [i];
					break;
				}
                }

			// メッシュが生成されていない
			if (batchMesh == null) {
				// バッチの容量を増やす
				IBatchMesh[] sortBatchs = new IBatchMesh[m_BatchMeshs.Length + 1];
				// The array grows by exactly one: with 3 meshes a 4-slot copy is made and the new
				// mesh goes to index 3.
				for (int i = 0; i < m_BatchMeshs.Length; i++) {
					// データを移し変える
					sortBatchs [i] = m_BatchMeshs [i];
				}
				m_BatchMeshs = sortBatchs;
				batchMeshIndex = m_BatchMeshs.Length - 1;

				// バッチにマテリアルを登録する。
				m_BatchMeshs [batchMeshIndex] = new MaterialBatchMesh (m_MainCamera, batchObject.Material, transform, m_SortType);
				batchMesh = m_BatchMeshs [batchMeshIndex];
			}

			// ここでバッチ化した配列にデータを入れ込む
			batchMesh.InsertBatchObject (batchObject);
			// Passing false lets many objects be added cheaply and then rebuilt once through
			// CalculateBatch.
			if (refresh) {
				batchMesh.CalculateBatch ();
				RefreshBatchMesh (batchMesh);
			}
			// 何個演算しているのか
            m_Counter++;
		}

		// 削除する処理をする
		public void RemoveBatch(BatchObject batchObject, bool refresh)
		{
			// Only the first mesh holding the object is changed; an object held by no mesh is
			// ignored.
			for (int i = 0; i < m_BatchMeshs.Length; i++)
			{
				// バッチメッシュオブジェクトが存在していたらremoveBatchMesh
				if(m_BatchMeshs[i].HasBatchObject(batchObject))
				{
					m_BatchMeshs[i].RemoveBatchObject(batchObject);
					if (refresh)
					{
						m_BatchMeshs[i].CalculateBatch();
						RefreshBatchMesh(m_BatchMeshs[i]);
					}
					break;
				}
			}
		}
        // 結合処理
        public void CalculateBatch()
        {
			// ここでバッチ化したメッシュの配列をループさせる
            for (int i = 0; i < m_BatchMeshs.Length; i++)
            {
                m_BatchMeshs[i].CalculateBatch();

				// バッチ化したメッシュ更新
                RefreshBatchMesh(m_BatchMeshs[i]);
            }
        }

        protected virtual void RefreshBatchMesh(IBatchMesh mesh)
        {

        }

		// 全てのバッチを破棄する
        public void ClearBatch()
        {
            for (int i = 0; i < m_BatchMeshs.Length; i++)
            {
                RemoveBatchMesh(m_BatchMeshs[i]);
            }
            m_BatchMeshs = new IBatchMesh[0];
            m_Counter = 0;
        }

        protected virtual void RemoveBatchMesh(IBatchMesh mesh)
        {
            
        }
    }
}
