// Stand-in for Unity's inspector attributes (UnityEngine.SerializeField, HideInInspector,
// RequireComponent): markers only; SerializeField also marks private fields Instantiate copies.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}
