using System.Collections.Generic;

/// <summary>
/// A group of controllers shown and hidden together.
/// </summary>
public class ControllerContainer : List<Controller>
{
	public void enable()
	{
		foreach (Controller controller in this)
		{
			controller.enable();
		}
	}

	public void disable()
	{
		foreach (Controller controller in this)
		{
			controller.disable();
		}
	}
}
