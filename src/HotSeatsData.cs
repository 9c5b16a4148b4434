/*
 * Scene singleton holding both opponent configurations and the element limit for a local
 * two-player hot-seat battle. setupHotSeatsGame flags hot-seat mode and loads the multiplayer
 * level, startBattle passes both sides to BattleMaster, and endHotSeats clears the flag.
 */
using UnityEngine;


public class HotSeatsData : MonoBehaviour
{
    private static HotSeatsData _instance;

    [SerializeField]
    private FightPropertiesNPC player1;

    [SerializeField]
    private FightPropertiesNPC player2;

    [SerializeField]
    [Range(0, 10)]
    private int maxElementsCount;

    public static HotSeatsData Instance
    {
        get
        {
            return _instance;
        }
    }

    public FightPropertiesNPC Player1
    {
        get
        {
            return player1;
        }
    }

    public FightPropertiesNPC Player2
    {
        get
        {
            return player2;
        }
    }

    public void startBattle()
    {
        BattleMaster.Instance.startBattle(player1, player2, maxElementsCount);
    }

    public void setupHotSeatsGame()
    {
        GameMaster.Instance.HotSeats = true;
        GameMaster.Instance.LoadMultiplayerLevel();
    }

    public void endHotSeats()
    {
        GameMaster.Instance.HotSeats = false;
    }

    private void Awake()
    {
        // Each Awake overwrites the instance, so Instance returns the copy that woke most
        // recently.
        _instance = this;
    }

}
