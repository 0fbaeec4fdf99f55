// Stands in for Unity's coroutines: run to the first yield at once, then resumed by the frame loop (null: next frame; WaitForSeconds: scaled game time; a Coroutine: when it ends).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal bool done;
		IEnumerator routine;
		object waitingOn;
		double resumeAt;
		int steppedFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.name = name;
			if (!owner.owner.active || owner.destroyed)
			{
				co.done = true;
				return co;
			}
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		/// <summary>A coroutine that throws is logged and ends, as in Unity.</summary>
		void Step()
		{
			steppedFrame = Engine.FrameCount;
			bool more = false;
			Engine.Guarded(() => more = routine.MoveNext());
			if (!more)
			{
				done = true;
				return;
			}
			waitingOn = routine.Current;
			if (waitingOn is WaitForSeconds)
			{
				resumeAt = Time.timeD + ((WaitForSeconds)waitingOn).seconds;
			}
		}

		internal void TryResume()
		{
			if (done || steppedFrame >= Engine.FrameCount)
			{
				return;
			}
			if (owner.destroyed || !owner.owner.active)
			{
				done = true;
				return;
			}
			if (waitingOn is WaitForSeconds && Time.timeD + 1e-6 < resumeAt)
			{
				return;
			}
			if (waitingOn is Coroutine && !((Coroutine)waitingOn).done)
			{
				return;
			}
			Step();
		}
	}
}
