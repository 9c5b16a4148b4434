/*
 * Base for controls whose IsBlocked reports true when the control is inactive, the cinematic
 * controller is in cinematic mode, or the game is paused.
 */
using UnityEngine;

public abstract class ABlockableControl : IActive, IBlockable
{
	private bool isActive;

	public virtual bool IsBlocked ()
	{ 
		var isInCinematicMode = GameMaster.Instance.CinematicConroller.IsInCinematicMode; 
		var isPaused = GameMaster.Instance.IsPaused;
		var isBlocked = !IsActive || isInCinematicMode || isPaused;
		return isBlocked;
	}

	public virtual  bool IsActive { 
		get
		{ 
			return this.isActive; 
		}
		protected set
		{
			this.isActive = value;
		}
	}
}
