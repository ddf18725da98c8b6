/// <summary>
/// メニューID. The name is the menu's prefab name after "Menu" (MenuManager). Ids below Scene are
/// menus shown inside a scene (MenuManager.MenuChangeCoroutine); 16 to 21 load a scene
/// (MenuIdManager.IsSceneID, MenuManager's scene branch).
/// </summary>
public enum MenuId
{
	None = 0,

	Title,			// MenuTitle
	Home,			// MenuHome
	Download,		// MenuDownload
	Clear,			// MenuClear
	DebugTop,		// MenuDebugTop

	Scene = 15,		// これより上はシーン

	TitleScene = 16,
	HomeScene,
	GameScene,
	GachaScene,
	OtherUserScene,
	MovieScene,		// 21
}
