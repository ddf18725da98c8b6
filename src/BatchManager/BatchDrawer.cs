/*
 * Every frame, resolves the serialized layer name to a layer index and has each batch mesh in the
 * inherited array draw itself on that layer.
 */
using UnityEngine;

namespace BatchManager
{

	// レイヤーを指定して動的にメッシュを表示、更新する
	public class BatchDrawer : BatchDrawerBase
    {
		// 描画に使うレイヤー名
        [SerializeField] string m_LayerName;
        public BatchDrawer()
        {
		}

		// 全てのバッチメッシュを指定レイヤーで描画する
		void DrawBatch (int layer) {
			for (int index = 0; index < m_BatchMeshs.Length; index++){
				m_BatchMeshs [index].DrawBatch (layer);
			}

		}

		void Update () {
			// レイヤーごとにバッチ化して更新かける。
			DrawBatch (LayerMask.NameToLayer (m_LayerName));
		}

    }
}
