// Stand-in for UnityEngine's Coroutine (engine not rebuilt): one running coroutine and its wait state.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		enum WaitKind
		{
			Frame,
			Seconds,
			EndOfFrame,
			Other,
			Async
		}

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		WaitKind kind;
		int resumeFrame;
		double resumeTime;
		Coroutine waitingFor;
		AsyncOperation waitingOp;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			root = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
		}

		// Whether the coroutine may resume now, in the frame's coroutine phase (or end-of-frame phase).
		internal bool IsReady(bool endOfFramePhase)
		{
			if (done)
			{
				return false;
			}
			if (Object.IsNull(owner) || !owner.go.activeInHierarchy)
			{
				done = true;
				return false;
			}
			switch (kind)
			{
				case WaitKind.EndOfFrame:
					return endOfFramePhase && Engine.frame >= resumeFrame;
				case WaitKind.Seconds:
					return !endOfFramePhase && Engine.frame >= resumeFrame && Engine.time + 1e-6 >= resumeTime;
				case WaitKind.Other:
					return !endOfFramePhase && waitingFor.done;
				case WaitKind.Async:
					return !endOfFramePhase && waitingOp.isDone;
				default:
					return !endOfFramePhase && Engine.frame >= resumeFrame;
			}
		}

		// Runs the coroutine until its next yield (or its end).
		internal void Resume()
		{
			while (!done)
			{
				if (stack.Count == 0)
				{
					done = true;
					return;
				}
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e, owner);
					done = true;
					return;
				}
				if (done)
				{
					return;
				}
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				SetWait(y);
				return;
			}
		}

		void SetWait(object y)
		{
			resumeFrame = Engine.frame + 1;
			waitingFor = null;
			waitingOp = null;
			if (y is WaitForSeconds wfs)
			{
				kind = WaitKind.Seconds;
				resumeTime = Engine.time + wfs.seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				kind = WaitKind.EndOfFrame;
				resumeFrame = Engine.inFrame && !Engine.inEndOfFrame ? Engine.frame : Engine.frame + 1;
			}
			else if (y is Coroutine other && other != this && !other.done)
			{
				kind = WaitKind.Other;
				waitingFor = other;
			}
			else if (y is AsyncOperation op)
			{
				kind = WaitKind.Async;
				waitingOp = op;
			}
			else
			{
				kind = WaitKind.Frame;
			}
		}
	}
}
