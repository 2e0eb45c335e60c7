// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part attached to a
// GameObject, forwarding name, transform and look-ups to it.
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

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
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
	}
}
