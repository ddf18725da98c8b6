using System.Collections;

/// <summary>
/// ゲームシーンのタスク. GameSceneController runs the updater as a pushed task.
/// </summary>
public interface IGameSceneTask
{
	IEnumerator ExecuteUpdater();
}
