/*
 * Runs each added task's Resume coroutine by hand, stepping every pending enumerator once per
 * Update, and survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FenreTec {
	public class WWWTaskController : SingletonMonoBehaviour<WWWTaskController> {
		
		LinkedList<IEnumerator> tasks = new LinkedList<IEnumerator>();
		
		public void Add (WWWTask task) {
			var t = task.Resume();
			if (t != null) tasks.AddLast(t);
		}

		protected override void OnAwake () {
			DontDestroyOnLoad(this);
		}

		void Update () {
			LinkedListNode<IEnumerator> next;
			for (var task = tasks.First; task != null; task = next)
			{
				next = task.Next;
				// The yielded values are ignored here, so every yield, including an
				// AsyncOperation, waits only one frame.
				if (! task.Value.MoveNext())
					task.List.Remove(task);
			}
		}

		void OnDestroy () {
			Destroy(gameObject);
		}
	}
}
