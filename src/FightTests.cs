/*
 * Exposes two fight sides set in the inspector through a static Instance stored in Awake. It can
 * start a battle between them, or mark the game as a test game and load the multiplayer level.
 */
using UnityEngine;


public class FightTests : MonoBehaviour 
{

	private static FightTests _instance;

	public static FightTests Instance
	{
		get
		{
			return _instance;
		}
	}

	[SerializeField]
	private FightPropertiesNPC player1;

	public FightPropertiesNPC Player1
	{
		get
		{
			return player1;
		}
	}

	[SerializeField]
	private FightPropertiesNPC player2;

	public FightPropertiesNPC Player2
	{
		get
		{
			return player2;
		}
	}

	/// <summary>
	/// Passed unchanged to BattleMaster.startBattle; the inspector limits it to 0 through 10.
	/// </summary>
	[SerializeField]
	[Range (0, 10)]
	private int maxElementsCount = 0;


	void Awake()
	{
		_instance = this;
	}

	public void startBattle()
	{
		BattleMaster.Instance.startBattle( player1, player2, maxElementsCount );
	}

	public void setupTestGame()
	{
		GameMaster.Instance.TestGame = true;
		GameMaster.Instance.LoadMultiplayerLevel();
	}
}
