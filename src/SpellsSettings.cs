/*
 * Scene singleton, assigned in Awake, that gives other scripts the spell drawing settings (helper
 * toggle and speed, drawing time, scale and offset) plus two puppet values. Code can only read the
 * drawing values, while the others are public fields.
 */
using UnityEngine;

public class SpellsSettings : MonoBehaviour 
{
	private static SpellsSettings _instance = null;
	public static SpellsSettings Instance { get {return _instance;} }
	
	public bool enableSpellsHelper = true;
	public float spellHelperDrawingSpeed = 80f;

    [SerializeField]
    private float spellDrawingTime = 1.5f;
    public float SpellDrawingTime { get { return spellDrawingTime; } }

    [SerializeField]
    private Vector2 spellDrawingScale = new Vector2(9,8);
    public Vector2 SpellDrawingScale { get { return spellDrawingScale; } }

    [SerializeField]
    private Vector2 spellDrawingOffset = new Vector2(0,1);
    public Vector2 SpellDrawingOffset { get { return spellDrawingOffset; } }

	public int puppetBaseUnitValue = 50;
	public int puppetExponentValue = 4;

    void Awake()
    {
        _instance = this;
    }
}
