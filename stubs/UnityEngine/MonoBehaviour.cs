// Stand-in for Unity's UnityEngine.MonoBehaviour: a script component. Its Awake/OnEnable/Start/
// Update/... methods are found by reflection and called by EngineLoop as Unity does; coroutines
// (by IEnumerator or method name) and Invoke run on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		// Adds the behaviour to the frame loop; Awake and OnEnable run now if the object is active,
		// else when it becomes active.
		internal void Register()
		{
			EngineLoop.behaviours.Add(this);
			if (gameObject.activeInHierarchy)
				Wake();
		}

		internal void Wake()
		{
			if (awoken)
				return;
			awoken = true;
			EngineLoop.CallMessage(this, "Awake");
			if (enabled && !destroyed)
				EngineLoop.CallMessage(this, "OnEnable");
		}

		internal void EnableChanged(bool on)
		{
			if (!on)
			{
				if (awoken)
					EngineLoop.CallMessage(this, "OnDisable");
			}
			else if (!awoken)
				Wake();
			else
				EngineLoop.CallMessage(this, "OnEnable");
		}

		internal void Unregister()
		{
			if (awoken)
			{
				if (enabled && gameObject.activeInHierarchy)
					EngineLoop.CallMessage(this, "OnDisable");
				EngineLoop.CallMessage(this, "OnDestroy");
			}
			StopAllCoroutines();
			CancelInvoke();
			EngineLoop.behaviours.RemoveAll(b => ReferenceEquals(b, this));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(this, routine, methodName);
			EngineLoop.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineLoop.coroutines.ToArray())
				if (ReferenceEquals(c.owner, this) && c.methodName == methodName)
					c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineLoop.coroutines.ToArray())
				if (ReferenceEquals(c.owner, this))
					c.Stop();
		}

		// Calls the named method after delay seconds of game time.
		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new EngineLoop.PendingInvoke { owner = this, methodName = methodName, at = Time.time + time });
		}

		internal void CancelInvoke()
		{
			EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.methodName == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	// Waits the given seconds of game time (Time.time).
	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// A running coroutine. Each step runs the routine to its next yield; what it yields says when
	// the next step may run: null or anything else = next frame, WaitForSeconds = after that much
	// game time, a Coroutine or IEnumerator = when that one ends, a WWW = when it is done.
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		int frame;
		float resumeAt;
		Coroutine inner;
		WWW www;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal void Stop()
		{
			done = true;
			EngineLoop.coroutines.Remove(this);
		}

		internal bool Ready()
		{
			if (frame == Time.frameCount)
				return false;
			if (inner != null)
				return inner.done;
			if (www != null)
				return www.isDone;
			return Time.time >= resumeAt;
		}

		internal void Step()
		{
			frame = Time.frameCount;
			inner = null;
			www = null;
			resumeAt = 0f;
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
				more = false;
			}
			if (!more || done)
			{
				Stop();
				// Whoever waits on this one goes on in the same frame, as in Unity.
				foreach (Coroutine c in EngineLoop.coroutines.ToArray())
					if (c.inner == this)
						c.Step();
				return;
			}
			object y = routine.Current;
			if (y is WaitForSeconds)
				resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine)
				inner = (Coroutine)y;
			else if (y is IEnumerator)
				inner = owner.StartCoroutine((IEnumerator)y);
			else if (y is WWW)
				www = (WWW)y;
		}
	}
}
