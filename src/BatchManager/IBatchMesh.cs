using UnityEngine;

namespace BatchManager {

	/// <summary>
	/// One batched mesh of a BatchDrawerBase: it takes the BatchObjects that fit its material,
	/// rebuilds the combined mesh on CalculateBatch and draws it on a layer.
	/// </summary>
	public interface IBatchMesh {

		Mesh mesh { get; }

		Material material { get; }

		bool CheckInsertMesh(BatchObject batchObject);

		void InsertBatchObject(BatchObject batchObject);

		bool HasBatchObject(BatchObject batchObject);

		void RemoveBatchObject(BatchObject batchObject);

		void CalculateBatch();

		void DrawBatch(int layer);
	}
}
