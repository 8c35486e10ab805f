// Stand-in for the plugins' native callback path (the native side answering on a later frame
// through UnitySendMessage) and for a main-thread task dispatcher: queued answers run on the
// next frame, in the order they were queued.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class ServiceCallbacks : MonoBehaviour
	{
		static readonly List<Action> queue = new List<Action>();

		/// <summary>Runs the answer on the next frame.</summary>
		public static void Later(Action answer)
		{
			Ensure();
			lock (queue) queue.Add(answer);
		}

		internal static void Ensure()
		{
			if (FindObjectOfType<ServiceCallbacks>() != null) return;
			var go = new GameObject("ServiceCallbacks");
			go.AddComponent<ServiceCallbacks>();
			DontDestroyOnLoad(go);
		}

		void Update()
		{
			Action[] due;
			lock (queue) { due = queue.ToArray(); queue.Clear(); }
			foreach (Action a in due)
			{
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			MainThreadTasks.Scheduler.Pump();
		}
	}

	/// <summary>
	/// A task scheduler pumped once a frame. Code run through MainThreadTasks.Run sees it as
	/// TaskScheduler.Current, so the game's ContinueWith continuations run on the frame loop's
	/// thread instead of the thread pool.
	/// </summary>
	public sealed class MainThreadTasks : TaskScheduler
	{
		public static readonly MainThreadTasks Scheduler = new MainThreadTasks();
		readonly List<Task> pending = new List<Task>();

		public static void Run(Action main)
		{
			var task = new Task(main);
			task.Start(Scheduler);
			Scheduler.Pump();
			task.GetAwaiter().GetResult();
		}

		/// <summary>Runs the continuations queued so far (and those they queue).</summary>
		public void Pump()
		{
			for (int guard = 0; guard < 1000; guard++)
			{
				Task next;
				lock (pending)
				{
					if (pending.Count == 0) return;
					next = pending[0];
					pending.RemoveAt(0);
				}
				TryExecuteTask(next);
			}
		}

		protected override void QueueTask(Task task)
		{
			lock (pending) pending.Add(task);
			ServiceCallbacks.Ensure();
		}
		protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return false; }
		protected override IEnumerable<Task> GetScheduledTasks() { lock (pending) return pending.ToArray(); }
	}
}
