// Stand-in for UnityEngine's Behaviour (engine not rebuilt): enabled, with OnEnable/OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool behaviourEnabled = true;

		public bool enabled
		{
			get { return behaviourEnabled; }
			set
			{
				if (behaviourEnabled == value)
				{
					return;
				}
				behaviourEnabled = value;
				if (go != null)
				{
					Engine.Refresh(this);
				}
			}
		}

		internal override bool IsEnabledSelf
		{
			get { return behaviourEnabled; }
		}
	}
}
