/*
 * Abstract base for views that display a scroll cell's data object.
 */
using UnityEngine;

/// <summary>
/// スクロール内でのアイテム情報表示を制御するクラスの基底
/// </summary>
public abstract class ScrollItemInfoDisplay : MonoBehaviour
{
	public abstract void Setup(object arg);
}
