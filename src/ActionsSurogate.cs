using UnityEngine;
using UnityExtentions;

public class ActionsSurogate : MonoBehaviour 
{
	public static void ExecuteNextFrame( UnityExtentions.MonobehaviourExtention.ActionToMake action )
	{
		// create game object to execute this action
		GameObject surogateObject = new GameObject( "ActionsSurogate" );
		// The surrogate object hosts the coroutines, so the action runs even if the caller is
		// destroyed first.
		surogateObject.AddComponent( typeof( ActionsSurogate ) );

		ActionsSurogate surogate = surogateObject.GetComponent<ActionsSurogate>();

		surogate.DelayOneFrame<ActionsSurogate>( 
			delegate 
			{ 
				action(); 
			} );
		
		// destroy this surogate so it does not pollute other possible actions
		surogate.Delay<ActionsSurogate>( delegate
			{
				Destroy( surogateObject );
			} , 0.25f );
	}
}
