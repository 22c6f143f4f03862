// Stand-in for Unity's coroutines and yield instructions (not Unity's code): a coroutine runs to its first yield at once,
// then resumes after Update (or at the end of the frame) when what it waits for is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Waits while keepWaiting is true (checked once a frame); WWW derives from it.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		double until = -1;

		public WaitForSecondsRealtime(float time) { waitTime = time; }

		public override bool keepWaiting
		{
			get
			{
				if (until < 0)
					until = Time.realNow + waitTime;
				bool wait = Time.realNow < until - 1e-6;
				if (!wait)
					until = -1;
				return wait;
			}
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		int frame;                 // frame of the last yield
		double until = -1;         // WaitForSeconds: scaled time to resume at
		bool endOfFrame;
		Coroutine awaited;
		AsyncOperation operation;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			stack.Push(routine);
		}

		bool Ready => frame < Time.frameCount && (awaited == null || awaited.done) && (operation == null || operation.isDone)
			&& (until < 0 || Time.now >= until - 1e-6);

		// Resumes the coroutines due in this phase (after Update, or at the end of the frame).
		internal static void Tick(bool atEndOfFrame)
		{
			int count = running.Count;
			for (int i = 0; i < count; i++)
			{
				Coroutine c = running[i];
				if (!c.done && c.endOfFrame == atEndOfFrame && (atEndOfFrame || c.Ready))
					c.Advance();
			}
			if (atEndOfFrame)
				running.RemoveAll(c => c.done);
		}

		internal void Advance()
		{
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}
				if (done)
					return;
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				frame = Time.frameCount;
				until = yielded is WaitForSeconds w ? Time.now + w.seconds : -1;
				endOfFrame = yielded is WaitForEndOfFrame;
				awaited = yielded as Coroutine;
				operation = yielded as AsyncOperation;
				return;
			}
			done = true;
		}
	}
}
