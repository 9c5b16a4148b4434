/*
 * An input control with a sensitivity and a 2D input value; it can be activated or deactivated as
 * a whole, or have only its input toggled.
 */
using UnityEngine;

public interface IControl : IActive, IBlockable
{
	float Sensitivity{ get; set; }
	Vector2 InputValue { get; }
	void DisableInputOnly( );
	void EnableInputOnly( );
	void Activate( );
	void Deactivate( );
}
