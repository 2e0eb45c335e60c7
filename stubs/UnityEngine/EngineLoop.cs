// Stand-in for Unity's player loop: RunFrame runs one frame of every live behaviour (the host's
// loop and the tests call it); Reset drops the whole scene between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal class PendingInvoke
		{
			public MonoBehaviour owner;
			public string methodName;
			public float at;
		}

		internal static List<GameObject> gameObjects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// Exceptions thrown by scripts during a frame. As in Unity they are logged and the frame goes
		// on; tests may look here.
		public static List<Exception> errors = new List<Exception>();

		public static void RunFrame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Input.NextFrame();

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && b.awoken && Runs(b))
				{
					b.started = true;
					CallMessage(b, "Start");
				}
			Broadcast("FixedUpdate");
			Broadcast("Update");
			Broadcast("LateUpdate");
			Broadcast("OnGUI");

			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready())
					c.Step();

			foreach (PendingInvoke i in invokes.ToArray())
			{
				if (i.at > Time.time || !invokes.Contains(i))
					continue;
				invokes.Remove(i);
				if (!i.owner.destroyed)
					CallMessage(i.owner, i.methodName);
			}

			iTween.Advance();

			var due = destroys.FindAll(d => d.Value <= Time.time);
			destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (var d in due)
				if (!d.Key.destroyed)
					d.Key.DestroyNow();
		}

		public static void Reset()
		{
			foreach (GameObject g in gameObjects)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			gameObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			errors.Clear();
			iTween.Clear();
			Time.time = 0f;
			Time.frameCount = 0;
			PlayerPrefs.DeleteAll();
			Input.Clear();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b))
					CallMessage(b, message);
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, at));
		}

		// Awake/OnEnable for behaviours that just became active, OnDisable and stopped coroutines
		// for those that became inactive.
		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>())
			{
				if (b.gameObject.activeInHierarchy != nowActive)
					continue;
				if (nowActive)
				{
					if (!b.awoken)
						b.Wake();
					else if (b.enabled)
						CallMessage(b, "OnEnable");
				}
				else if (b.awoken)
				{
					if (b.enabled)
						CallMessage(b, "OnDisable");
					b.StopAllCoroutines();
				}
			}
		}

		// The named method of a script class or its bases, public or private, as Unity finds it.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methodCache.TryGetValue(type, out cache))
				methodCache[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (cache.TryGetValue(name, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
			cache[name] = found;
			return found;
		}

		// Calls a message method if the script has it; one returning IEnumerator runs as a coroutine.
		internal static void CallMessage(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null)
				return;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[1]);
				if (r is IEnumerator)
					b.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}
	}
}
