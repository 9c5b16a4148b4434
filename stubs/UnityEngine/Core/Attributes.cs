// Stand-in for UnityEngine's script attributes (engine not rebuilt): markers read by Instantiate and AddComponent.
namespace UnityEngine
{
	// Unity places no target restriction on it (the game puts one on a method).
	public sealed class SerializeField : System.Attribute
	{
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public System.Type m_Type0;
		/// <summary>
		/// One or two types only; Unity's attribute also takes a third, in m_Type2.
		/// </summary>
		public System.Type m_Type1;

		public RequireComponent(System.Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(System.Type requiredComponent, System.Type requiredComponent2) : this(requiredComponent)
		{
			m_Type1 = requiredComponent2;
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : System.Attribute
	{
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class AddComponentMenu : System.Attribute
	{
		/// <summary>
		/// Takes only a menu name; Unity also has a constructor with an order.
		/// </summary>
		public AddComponentMenu(string menuName)
		{
			componentMenu = menuName;
		}

		public string componentMenu { get; private set; }
	}

	public abstract class PropertyAttribute : System.Attribute
	{
	}

	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip)
		{
			this.tooltip = tooltip;
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
