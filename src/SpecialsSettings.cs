/*
 * Scene singleton, assigned in Awake, holding the settings for each QTE type and tuning values for
 * unit special abilities, read by other scripts through Instance. The values are plain public
 * fields that are edited in the inspector; Instance is null until Awake runs.
 */
using UnityEngine;

public class SpecialsSettings : MonoBehaviour 
{
	private static SpecialsSettings _instance = null;
	public static SpecialsSettings Instance { get {return _instance;} }

    public GameObject PesantRunningAwayParticles;

	public CircleQTESettings circleQTE;
	public BubblesQTESettings bubbleQTE;
	public ConnectQTESettings connectQTE;
	public ScrapeQTESettings scrapeQTE;
	public DoubleCircleQTESettings doubleCircleQTE;
	public AppearingPointsQTESettings appearingPointsQTE;
	public AreaBubblesQTESettings areaBubblesQTE;
	

	public float PesantRunningAwayThreshold = 0.5f;
    public float PeasantSpecialResultMultiplier = 1;
    public float CrossbowmanSpecialResultMultiplier = 1;
    
    public int TemplarCrossLength = 6;
    public float TemplarChargeAttackHpMultiplier = 1;

    public float SpawnedUndeadStackPercentage = 0.4f;
    public float GhostSpecialAttackMultiplier = 1f;

    public int DeathAngelMinPointsRequired = 5;
    public int DeathAngelMaxTurnDuration = 2;

    public float ElfCrossbowmanHpDowngrade = 0.6f;
    public float ElfAssassinSpecialMultiplier = 1;

    public int TrollCrossLength = 4;
    public float TrollGroundWaveHpMultiplier = 0.7f;
    public float TrollWaveHeightMultiplier = 1f;

	void Awake()
	{
		_instance = this;
	}
}
