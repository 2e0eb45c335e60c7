// Stand-in for Unity's UnityEngine.Object: the base of every engine object. A destroyed object
// compares equal to null (as Unity's == does); Instantiate clones a GameObject with its children
// and components; Destroy takes effect at the end of the frame (EngineLoop.RunFrame).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal bool destroyed;

		static int nextId = 1;
		int id = nextId++;

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override bool Equals(object other)
		{
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return id;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// Destroy takes effect at the end of the current frame (or after delay seconds of game time).
		public static void Destroy(Object obj, float delay = 0f)
		{
			if (IsNull(obj))
				return;
			EngineLoop.ScheduleDestroy(obj, Time.time + delay);
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		// Only GameObjects are cloned: every prefab the game instantiates is one.
		public static Object Instantiate(Object original)
		{
			return CloneGameObject((GameObject)original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		// The clone is a root object where the original is, with copies of its components and
		// children; fields are copied before any Awake runs.
		static GameObject CloneGameObject(GameObject src)
		{
			if (IsNull(src))
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			copy.transform.localRotation = src.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			var behaviours = new List<MonoBehaviour>();
			foreach (var v in map.Values)
				if (v is MonoBehaviour)
					behaviours.Add((MonoBehaviour)v);
			foreach (var b in behaviours)
				b.Register();
			return copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.activeSelf = src.activeSelf;
			map[src] = g;
			Transform st = src.transform, dt = g.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			map[st] = dt;
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				Component nc = g.AttachComponent(c.GetType());
				if (c is Behaviour)
					((Behaviour)nc).enabled = ((Behaviour)c).enabled;
				map[c] = nc;
			}
			foreach (Transform child in st.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.SetParent(dt, false);
			}
			return g;
		}

		// Copy rule (as Unity serializes a script with no [SerializeField]): the public instance
		// fields, not readonly or [NonSerialized], declared below UnityEngine's own classes. Copies
		// are shallow; references to objects in the cloned tree are re-pointed to their copies, as
		// Unity does.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic || f.IsInitOnly || f.IsNotSerialized)
						continue;
					object v = f.GetValue(src);
					object mapped;
					if (v != null && map != null && map.TryGetValue(v, out mapped))
						v = mapped;
					f.SetValue(dst, v);
				}
			}
		}
	}
}
