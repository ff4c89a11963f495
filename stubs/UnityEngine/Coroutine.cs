// Stand-in for the Unity engine (not Unity): coroutines and what they can wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private object wait;
		internal bool done;
		private int waitFrame;
		private float waitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Wait(object instruction, int frame)
		{
			wait = instruction;
			waitFrame = frame;
			if (instruction is WaitForSeconds)
				waitUntil = Time.time + ((WaitForSeconds) instruction).seconds;
		}

		internal bool IsReady(int frame)
		{
			if (wait is WWW)
				return ((WWW) wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine) wait).done;
			if (wait is WaitForSeconds)
				return Time.time >= waitUntil;
			// Here WaitForEndOfFrame waits until the next frame, like null does, whereas Unity
			// resumes it at the end of the same frame.
			return frame > waitFrame;
		}
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}
}
