/*
 * Steps each registered enumerator once per Update and removes it when MoveNext returns false,
 * with yielded values never awaited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FenreTec {
	public class WWWTaskManager : SingletonMonoBehaviour<WWWTaskManager> {
		LinkedList<IEnumerator> tasks = new LinkedList<IEnumerator>();
		
		public void RegisterTask (IEnumerator task) {
			tasks.AddLast(task);
		}

		void Update () {
			LinkedListNode<IEnumerator> next;
			for (var task = tasks.First; task != null; task = next)
			{
				// next is read before the current node may be removed from the list.
				next = task.Next;
				if (! task.Value.MoveNext())
					task.List.Remove(task);
			}
		}

		void OnDestroy () {
			Destroy(gameObject);
		}
	}
}
