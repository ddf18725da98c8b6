/*
 * Holds small tutorial helpers: a static method that creates an empty child GameObject at its
 * parent's local origin with unit scale, and a component that forwards its stored telop id to the
 * menu system's telop manager, plus an empty TelopBehaviour subclass.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用の共通クラスたち
/// </summary>
public class TutorialUtility
{
	/// <summary>
	/// 指定のオブジェクトの後ろにタッチ用のオブジェクトを作る。
	/// 座標等は指定のオブジェクトと同じ座標となっている。
	/// </summary>
	public static void CreateTutorialObject( string name, Transform parent )
	{
		GameObject buttonObject = new GameObject( name );
		buttonObject.transform.parent = parent;
		buttonObject.transform.localPosition = Vector3.zero;
		buttonObject.transform.localScale = new Vector3(1,1,1);
	}
}

public class TelopAnimationEvent : MonoBehaviour
{
	public TelopId m_TelopId;

	public void PlayAnimation()
	{
		// Without a MenuSysManager instance the call returns without creating anything.
		if ( App.SingletonMonoBehaviour<MenuSysManager>.Instance == null )
		{
			return;
		}

		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTelopManager().CreateAndAnime(
			m_TelopId, true, true );
	}
}

/// <summary>
/// チュートリアルミッション発生以外は表示しないよう特別に作られたもの
/// </summary>
public class TelopMissionOccured : TelopBehaviour
{
	
}
