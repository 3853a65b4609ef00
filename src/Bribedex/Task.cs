using System.Collections;
using UnityEngine;

namespace Bribedex
{
	/// <summary>
	/// A pausable, stoppable coroutine run on an owner MonoBehaviour. The routine is stepped by an
	/// inner wrapper, so pausing freezes the routine between its yields: while paused the wrapper
	/// yields null and does not advance it. A yield the routine is already waiting on (for example
	/// WaitForSeconds) still runs out first.
	/// </summary>
	public class Task
	{
		private MonoBehaviour owner;
		private IEnumerator routine;
		private Coroutine coroutine;
		private bool running;
		private bool paused;
		private bool started;

		public bool Running { get { return running; } }

		public bool Paused { get { return paused; } }

		public Task(MonoBehaviour owner, IEnumerator routine, bool autoStart = true)
		{
			this.owner = owner;
			this.routine = routine;
			if (autoStart)
			{
				Start();
			}
		}

		/// <summary>
		/// Starts the routine; does nothing while it runs or once it was started before.
		/// </summary>
		public void Start()
		{
			if (running || started)
			{
				return;
			}
			// An owner that is gone or inactive cannot run coroutines.
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Task could not start: its owner is missing or inactive.");
				return;
			}
			started = true;
			running = true;
			coroutine = owner.StartCoroutine(CallWrapper());
		}

		/// <summary>
		/// Starts a task that never ran, and lifts a pause (also one set before it started).
		/// </summary>
		public void StartOrResume()
		{
			if (!started)
			{
				Start();
			}
			Resume();
		}

		public void Stop()
		{
			running = false;
			if (coroutine != null && owner != null)
			{
				owner.StopCoroutine(coroutine);
			}
			coroutine = null;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}

		private IEnumerator CallWrapper()
		{
			IEnumerator e = routine;
			while (running)
			{
				if (paused)
				{
					yield return null;
				}
				else if (e != null && e.MoveNext())
				{
					yield return e.Current;
				}
				else
				{
					running = false;
				}
			}

			coroutine = null;
		}
	}
}
