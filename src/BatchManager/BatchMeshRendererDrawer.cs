/*
 * Shows each batch mesh through a child GameObject with a MeshFilter and MeshRenderer instead of
 * per-frame draw calls. The first refresh of a mesh creates its child and records it in a
 * dictionary; later refreshes only reassign the mesh, and RemoveBatchMesh destroys the child and
 * drops its entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BatchManager
{


	// デバッグ用の処理
    public class BatchMeshRendererDrawer : BatchDrawerBase
    {

        /// <summary>
        /// Sorting layer and order are copied only when a renderer is created; changing them later
        /// does not reach existing children.
        /// </summary>
        [SerializeField, HideInInspector] string m_SortingLayer;
        [SerializeField, HideInInspector] int m_SortingOrder;

		// バッチメッシュごとに生成したMeshFilterを保持する
        Dictionary<IBatchMesh, MeshFilter> m_MeshFilterDictionary = new Dictionary<IBatchMesh, MeshFilter>();

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void RefreshBatchMesh(IBatchMesh batchMesh)
        {
            MeshFilter meshFilter = null;
            if (!m_MeshFilterDictionary.TryGetValue(batchMesh, out meshFilter))
            {
                GameObject go = new GameObject(batchMesh.material.name);
                go.transform.SetParent(transform);
                // Resetting the local transform makes the child coincide with this drawer's
                // transform.
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;

                // キレイにまとめるためにGameObjectの子要素にしておく。
                meshFilter = go.AddComponent<MeshFilter>();
				var meshRenderer = go.AddComponent<MeshRenderer>();
                meshRenderer.sharedMaterial = batchMesh.material;
				m_MeshFilterDictionary.Add(batchMesh, meshFilter);
                meshRenderer.sortingLayerName = m_SortingLayer;
                meshRenderer.sortingOrder = m_SortingOrder;

            }

            meshFilter.mesh = batchMesh.mesh;

        }

        protected override void RemoveBatchMesh(IBatchMesh batchMesh)
        {
            MeshFilter meshFilter = null;
            if (m_MeshFilterDictionary.TryGetValue(batchMesh, out meshFilter))
            {
                GameObject go = meshFilter.gameObject;
                // The dictionary entry is removed here, so it does not refer to a destroyed
                // filter.
                m_MeshFilterDictionary.Remove(batchMesh);
                // Destroy takes effect at the end of the frame, so the child still exists until
                // then.
                Destroy(go);
            }
        }
    }
}
