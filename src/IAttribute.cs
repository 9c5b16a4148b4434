/*
 * An attribute tied to an owning Entity that can be switched on and off.
 */
using UnityEngine;

public interface IAttribute
{
    Entity Owner{ get; set; }
    
	void activate();
	void deactivate();
}
