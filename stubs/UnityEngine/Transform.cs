// Stand-in for Unity's UnityEngine.Transform: parent/children and local position, rotation and
// scale. World position is the parent's position plus localPosition (no rotation or scale maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		// worldPositionStays keeps position (world) by changing localPosition.
		internal void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentTransform))
				return;
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (!ReferenceEquals(parentTransform, null))
				parentTransform.children.RemoveAll(c => ReferenceEquals(c, this));
			parentTransform = p;
			if (!ReferenceEquals(p, null))
				p.children.Add(this);
			if (worldPositionStays)
				position = world;
			if (was != gameObject.activeInHierarchy)
				EngineLoop.ActiveChanged(gameObject, !was);
		}

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
		}

		// Rotates about an axis of the object's own space, as Unity's default Space.Self.
		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A child by name, or a path of names split by '/'.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part)
					{
						found = c;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
