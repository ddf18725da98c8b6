/// <summary>
/// Parameter handed to SceneLoader with a scene load; Initialize runs once the scene has loaded.
/// </summary>
public interface ISceneLoadParameter
{
	void Initialize();
}
