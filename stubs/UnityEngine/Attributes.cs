// Stand-in for the Unity engine (UnityEngine), not the engine: the attributes scripts carry.
// SerializeField matters to Instantiate and RequireComponent to AddComponent; the others are marks.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// This stub drops the menu name, while Unity keeps it to place the component in its Add
		/// Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
