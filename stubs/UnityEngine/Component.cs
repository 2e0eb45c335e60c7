// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part attached to a
// GameObject, forwarding name, transform, look-ups and messages to it.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string t)
		{
			return owner.tag == t;
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return owner.GetComponentInChildren(type);
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessage(methodName, value, options);
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			// Destroying a Transform alone is not allowed in Unity; it goes with its GameObject.
			if (this is Transform && !owner.destroyed)
			{
				owner.DestroyNow();
				return;
			}
			if (this is MonoBehaviour)
				((MonoBehaviour)this).Unregister();
			destroyed = true;
			if (!(this is Transform))
				owner.components.RemoveAll(c => ReferenceEquals(c, this));
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag)
					return;
				enabledFlag = value;
				if (this is MonoBehaviour && owner.activeInHierarchy)
					((MonoBehaviour)this).EnableChanged(value);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledFlag && !destroyed && owner.activeInHierarchy; }
		}
	}
}
