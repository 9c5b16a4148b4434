/*
 * Public entry points that act on named children of this object, or on the player and game state
 * through GameMaster. Each takes at most one string or enum. Children are looked up by name. Most
 * methods use only the direct-child lookup, while StartRun and StopRun fall back to a search of
 * the whole hierarchy.
 */
using UnityEngine;

public class CustomActionsActivator : MonoBehaviour 
{
	#region Initialization Methods
	
	public CustomActionsActivator()
	{ }

	#endregion

	/// <summary>
	/// Expects "child;state[;blendTime]". Any of ; : . , works as the separator, and spaces are
	/// trimmed. For example, "Guard, Idle, 2" gives child "Guard", state "Idle" and blend time 2.
	/// </summary>
	public void PlayAnimation(string semicolonSeparatedParameters)
	{
		string[] parameters = semicolonSeparatedParameters.Split(new char[]{';', ':', '.', ','});
		
		if(parameters.Length<2)
		{
			Debug.LogError("Generic PlayAnimation event requires at least 2 parameters in one string separated by colon, semicolon or comma!");
			return;
		}
		
		for(int i=0; i<parameters.Length; i++)
		{
			parameters[i] = parameters[i].Trim();
		}
		
		Transform t = this.transform.FindChild(parameters[0]);
		
		WorldEntity worldEntity = t.gameObject.GetComponent<WorldEntity>();
		
		if(worldEntity!=null)
		{
			float blendTime = 0.0f; 
			
			// When the parse fails, TryParse leaves blendTime at 0, so the error is logged and the
			// transition still runs with no blending.
			if(parameters.Length>=3 && float.TryParse(parameters[2], out blendTime)==false)
			{
				Debug.LogError("Third parameter was specified but is not a number - cannot be a blendTime.");
			}

			worldEntity.AnimationController.ForceTransition(parameters[1], blendTime);
		}
		
		
	}
	
	public void PlayAnimationRising(string GameObjectName)
	{
		Transform t = this.transform.FindChild(GameObjectName);
		
		WorldEntity worldEntity = t.gameObject.GetComponent<WorldEntity>();
		
		if(worldEntity!=null)
		{
			worldEntity.AnimationController.ForceTransition("Rise");
		}
	}
	
	public void ShowPlayer()
	{
		GameMaster.Instance.Player.ShowModel();
	}
	
	public void HidePlayer()
	{
		GameMaster.Instance.Player.HideModel();
	}
	
	
	/// <summary>
	/// Activates the follower and hands it a null target.
	/// </summary>
	public void BeginFollow(string GameObjectName){
		Transform t = this.transform.FindChild(GameObjectName);		
		PlayerFollowingAttribute follAttr = t.gameObject.GetComponent<PlayerFollowingAttribute>();		
		if (follAttr != null){
			follAttr.activate();
			follAttr.SetTarget((GameObject)null);
		}
	}
	
	public void PlayPlayerAnimationAttack(){
		GameMaster.Instance.Player.AnimationController.playAnimationOnce(EntityAnimation.ATTACK, 0f, false);
	}
	
	public void PlayAnimationAttack(string GameObjectName){
		PlayAnimationOnce(GameObjectName, EntityAnimation.ATTACK);
	}
	
	
	/// <summary>
	/// Tries the direct child first, then any descendant with that name. If neither exists, nothing
	/// happens.
	/// </summary>
	public void StartRun(string GameObjectName){
		Transform t = this.transform.FindChild(GameObjectName);
		if(t == null)
			t = TryGetChild(GameObjectName);
		
		if(t!=null)
		{
			WorldEntity worldEntity = t.gameObject.GetComponent<WorldEntity>();
			if(worldEntity!=null){
				worldEntity.FakeMovementAnimation();
			}
		}
	}
	
	
	public void StopRun(string GameObjectName){
		Transform t = this.transform.FindChild(GameObjectName);
		if(t == null)
			t = TryGetChild(GameObjectName);
		
		if(t!=null)
		{
			WorldEntity worldEntity = t.gameObject.GetComponent<WorldEntity>();
			if(worldEntity!=null){
				worldEntity.StopFakeMovementAnimation();
			}
		}
	}
	
	public void LoadLevel(AllScenes levelName)
	{
		GameMaster.Instance.LoadLevel(levelName.ToString(),true);
	}
	
	public void BeginCinematicMode(){
		GameMaster.Instance.CinematicConroller.SetCinematicMode(true);
	}
	
	public void EndCinematicMode(){
		GameMaster.Instance.CinematicConroller.SetCinematicMode(false);
	}
	
	
	#region Helpers
	
	/// <summary>
	/// Scans this object and its active descendants in the order GetComponentsInChildren returns
	/// them. The first name match wins, so later duplicates are never reached.
	/// </summary>
	private Transform TryGetChild(string childName)
	{
		Transform[] allTransforms = this.transform.GetComponentsInChildren<Transform>();
		
		for(int i=0; i<allTransforms.Length; i++)
		{
			if(allTransforms[i].name == childName)
			{
				return allTransforms[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// If a follower is present, clears its target and deactivates it before playing the animation
	/// once with zero blend time.
	/// </summary>
	private void PlayAnimationOnce(string GO, EntityAnimation _anim)
	{
		Transform t = this.transform.FindChild(GO);		
		WorldEntity worldEntity = t.gameObject.GetComponent<WorldEntity>();
		if(worldEntity!=null)
		{
			PlayerFollowingAttribute follAttr = t.gameObject.GetComponent<PlayerFollowingAttribute>();
			if (follAttr != null){		
				follAttr.ClearTarget((GameObject)null);
				follAttr.deactivate();	
			}			
			
			worldEntity.AnimationController.playAnimationOnce(_anim, 0f, false);
		}
	}
	
	#endregion
}
