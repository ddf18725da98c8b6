/*
 * Base component whose subclasses fill themselves from one T value.
 */
using UnityEngine;

public abstract class InfiniteScrollItemBase<T> : MonoBehaviour where T : new()
{
	public abstract void Setup(T value);
}
