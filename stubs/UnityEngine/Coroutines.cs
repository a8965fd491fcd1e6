// Stand-in for the Unity engine (not the engine): coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {}

	public sealed class Coroutine : YieldInstruction {
		internal static List<Coroutine> all = new List<Coroutine>();
		MonoBehaviour owner;
		IEnumerator routine;
		object wait;		// what the routine last yielded
		int frame;			// frame of the last yield
		float until;		// WaitForSeconds end (scaled time)
		Coroutine waiter;	// coroutine waiting for this one
		internal bool done;

		internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			all.Add(c);
			c.Advance();
			return c;
		}

		internal static void Stop (MonoBehaviour owner)
		{
			foreach (Coroutine c in all)
				if (c.owner == (object)owner)
					c.done = true;
		}

		// Runs the routine to its next yield.
		void Advance ()
		{
			while (!done) {
				bool more;
				try {
					more = routine.MoveNext();
				} catch (Exception e) {
					Engine.Fail(e);
					more = false;
				}
				if (!more || done || owner.IsDestroyed) {
					Finish();
					return;
				}
				wait = routine.Current;
				frame = Time.frameCount;
				if (wait is WaitForSeconds)
					until = Time.time + ((WaitForSeconds)wait).seconds;
				Coroutine sub = wait as Coroutine;
				if (sub == null || !sub.done) {
					if (sub != null)
						sub.waiter = this;
					return;
				}
			}
		}

		void Finish ()
		{
			done = true;
			if (waiter != null && !waiter.done)
				waiter.Advance();
		}

		// After Update: resumes routines waiting for a frame or for time. End of frame: WaitForEndOfFrame ones.
		internal static void Resume (bool endOfFrame)
		{
			foreach (Coroutine c in all.ToArray()) {
				if (c.done)
					continue;
				if (c.owner.IsDestroyed)
					c.done = true;
				else if (endOfFrame ? c.wait is WaitForEndOfFrame
					: !(c.wait is WaitForEndOfFrame || c.wait is Coroutine) && Time.frameCount > c.frame && (!(c.wait is WaitForSeconds) || Time.time >= c.until))
					c.Advance();
			}
			all.RemoveAll(c => c.done);
		}
	}
}
