using UnityEngine;

/// <summary>
/// メニューのIDに対して特別な情報を持つManager.
/// </summary>
public class MenuIdManager {

	/// <summary>
	/// メニューのIDがシーン向けのものか調べる.
	/// </summary>
	public static bool IsSceneID(MenuId menuId)
	{
		// シーン向けIDは16～21の6個

		if (16 <= (int)menuId && (int)menuId <= 21)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
