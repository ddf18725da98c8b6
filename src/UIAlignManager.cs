/*
 * Singleton holding the shared hand-reverse flag that UIAlignExtra reads.
 */
using UnityEngine;
using App;

public class UIAlignManager : SingletonMonoBehaviour<UIAlignManager>
{

	#region Variable
	public bool IsUseHandReverse = false;
	#endregion
}
