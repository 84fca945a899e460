// Stand-in for the Loom threading helper (outside code Unity compiled with the game): RunAsync runs work on a
// thread-pool thread, QueueOnMainThread hands work back to be run on the main thread in Loom's Update. Only
// RunAsync, which the game calls from the main thread, creates the hidden host object (kept across scene loads,
// and created again after it is destroyed); work queued before that waits in the static queue.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
	static Loom s_Current;
	static readonly Queue<Action> s_Queue = new Queue<Action>();

	static void Initialize()
	{
		if (s_Current != null) return;
		var go = new GameObject("Loom");
		go.hideFlags = HideFlags.HideAndDontSave;
		DontDestroyOnLoad(go);
		s_Current = go.AddComponent<Loom>();
	}

	/// <summary>Runs the action on a thread-pool thread; an exception it throws is logged, not fatal.</summary>
	public static void RunAsync(Action action)
	{
		Initialize();
		ThreadPool.QueueUserWorkItem(_ =>
		{
			try { action(); }
			catch (Exception e) when (!(e is ThreadAbortException)) { UnityEngine.Debug.LogException(e); }
		});
	}

	/// <summary>Queues the action for the main thread; safe from any thread.</summary>
	public static void QueueOnMainThread(Action action)
	{
		lock (s_Queue) s_Queue.Enqueue(action);
	}

	/// <summary>Work queued for a host that is gone (the player stopped) is dropped with it.</summary>
	void OnDestroy()
	{
		lock (s_Queue) s_Queue.Clear();
	}

	/// <summary>Runs the actions queued before this frame, in order; one that throws is reported by the engine
	/// and the rest run next frame.</summary>
	void Update()
	{
		int count;
		lock (s_Queue) count = s_Queue.Count;
		for (; count > 0; count--)
		{
			Action action;
			lock (s_Queue)
			{
				if (s_Queue.Count == 0) return;
				action = s_Queue.Dequeue();
			}
			action();
		}
	}
}
