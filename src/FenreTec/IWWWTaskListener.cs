namespace FenreTec {
	/// <summary>
	/// Told by WWWTask.Resume of its progress and of how the task ended.
	/// </summary>
	public interface IWWWTaskListener {
		void OnProgressChange(WWWTask task);
		void OnTimeout(WWWTask task);
		void OnComplete(WWWTask task);
	}
}
