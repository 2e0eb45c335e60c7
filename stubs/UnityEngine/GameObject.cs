// Stand-in for Unity's UnityEngine.GameObject: a named holder of components (always a Transform
// first), with active state, component look-up and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool activeFlag = true;

		public GameObject(string name)
		{
			this.name = name;
			AttachComponent(typeof(Transform));
			EngineLoop.gameObjects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
			internal set { activeFlag = value; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parent;
				return activeFlag && !destroyed && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		// Old Unity name for SetActive / activeSelf.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (value == activeFlag)
				return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy)
				EngineLoop.ActiveChanged(this, !was);
		}

		// Creates and attaches a component without running any of its messages.
		internal Component AttachComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = AttachComponent(type);
			if (c is MonoBehaviour)
				((MonoBehaviour)c).Register();
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		// By class name, as Unity's GetComponent(string).
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type)
					return c;
			return null;
		}

		internal T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					list.Add((T)(object)c);
			foreach (Transform child in transform.children)
				list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		/// <summary>
		/// Components on inactive objects are returned too here, whereas Unity's
		/// GetComponentInChildren returns only those on active GameObjects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T c = GetComponent<T>();
			if (c != null)
				return c;
			foreach (Transform child in transform.children)
			{
				c = child.gameObject.GetComponentInChildren<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		// Calls the named method (private ones too) on every behaviour of this object. With no
		// argument, a method taking one parameter gets that parameter's default value.
		public void SendMessage(string methodName)
		{
			Send(methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, value, true);
		}

		/// <summary>
		/// The options argument is ignored, so a message no behaviour receives is dropped silently
		/// here, while Unity logs an error for it under RequireReceiver, its default.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Send(methodName, value, true);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Send(methodName, null, false);
		}

		void Send(string methodName, object value, bool hasValue)
		{
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour))
					continue;
				MethodInfo m = EngineLoop.FindMethod(c.GetType(), methodName);
				if (m == null)
					continue;
				int n = m.GetParameters().Length;
				object[] args = n == 0 ? null : new object[] { hasValue ? value : null };
				object r;
				try
				{
					r = m.Invoke(c, args);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					throw;
				}
				// A message method returning IEnumerator runs as a coroutine, as in Unity.
				if (r is System.Collections.IEnumerator)
					((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
			}
		}

		/// <summary>
		/// Only whole names are matched here; a name containing '/' is not read as a path down the
		/// hierarchy, as Unity's Find does.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineLoop.gameObjects)
				if (!g.destroyed && g.activeInHierarchy && g.name == name)
					return g;
			return null;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			if (activeInHierarchy)
				EngineLoop.ActiveChanged(this, false);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyNow();
			transform.SetParent(null, false);
			EngineLoop.gameObjects.RemoveAll(g => ReferenceEquals(g, this));
			destroyed = true;
			foreach (Component c in components.ToArray())
				c.DestroyNow();
		}
	}
}
