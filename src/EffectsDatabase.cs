/*
 * Scene singleton, set in Awake, that looks spells and cards up by name and picks an offensive,
 * healing or supporting effect from lists of card and spell names. Each picker merges cards then
 * spells and filters them by targeting. Only spells are checked against the MP budget; cards are
 * never compared with _maxMp.
 */
using UnityEngine;
using System.Collections.Generic;



[System.Serializable]
public class EffectsDatabase : MonoBehaviour 
{
	public static string PUPPET_SPELL = "Puppet";
	private static EffectsDatabase _instance;
	public static EffectsDatabase Instance{ get{ return _instance;} }

	[SerializeField] private SpellsDatabase spells = new SpellsDatabase();
	[SerializeField] private CardsDatabase cards = new CardsDatabase();

	/* SPELLS */
	public Spell getSpell(string _name){
		return this.spells.getItem(_name);
	}
	
	public List<Spell> getSpells(List<string> _names){
		return this.spells.getItems(_names);
	}

	/* CARDS */
	public Card getCard(string _name){
		return this.cards.getItem(_name);
	}
	
	public List<Card> getCards(List<string> _names){
		return this.cards.getItems(_names);
	}

	/* GET EFFECT */
	public EntityEffect getBestOffensiveEffect(List<string> _cards, List<string> _spells, int _maxMp, int forGroup = 0){
		List<EntityEffect> effects = this.getAllEffects(_cards, _spells);
		// Self-targeted and zero-damage effects never win, because a candidate must beat
		// bestDamagePoints, which starts at 0. A positive forGroup scales damage, e.g. 10 times 3
		// gives 30. An affordable spell replaces any weaker candidate, but a card is taken only
		// while nothing is chosen yet, so a stronger later card does not replace an earlier
		// choice.
		int bestDamagePoints = 0;
		EntityEffect bestEffect = null;
		for(int i = 0; i < effects.Count; i++){
			if(effects[i].Properties.isSelfTargeted()){
				effects.RemoveAt(i);
				i--;
			}
			else{
				int damagePoints = effects[i].Properties.DamagePoints;
				if(forGroup > 0){
					damagePoints *= forGroup;
				}
				if(bestDamagePoints < damagePoints){
					if((effects[i] as Spell && (effects[i] as Spell).SpellProperties.MPCost <= _maxMp) 
					   || (bestEffect == null && !(effects[i] as Spell))){
						bestDamagePoints = damagePoints;
						bestEffect = effects[i];
					}
				}
			}
		}

		return bestEffect;
	}

	/// <summary>
	/// Keeps self-targeted effects with positive HealPoints. A card counts only while nothing is
	/// chosen, and every affordable spell overwrites the choice, so the last affordable healing
	/// spell in the list wins over any card.
	/// </summary>
	public EntityEffect getHealingEffect(List<string> _cards, List<string> _spells, int _maxMp){
		List<EntityEffect> effects = this.getAllEffects(_cards, _spells);
		EntityEffect bestEffect = null;
		for(int i = 0; i < effects.Count; i++){
			if(!effects[i].Properties.isSelfTargeted()){
				effects.RemoveAt(i);
				i--;
			}
			else if(effects[i].Properties.HealPoints > 0){
			
				if((bestEffect == null && !(effects[i] as Spell))
				   || (effects[i] as Spell && (effects[i] as Spell).SpellProperties.MPCost <= _maxMp)){
					bestEffect = effects[i];
				}
			}
		}

		return bestEffect;
	}

	/// <summary>
	/// Drops effects that are not self-targeted or that heal, then picks one of the rest at random; an
	/// unaffordable random pick returns null without retrying.
	/// </summary>
	public EntityEffect getSupportingEffect(List<string> _cards, List<string> _spells, int _maxMp){
		List<EntityEffect> effects = this.getAllEffects (_cards, _spells);
		EntityEffect resultEffect = null;
		for(int i = 0; i < effects.Count; i++){
			if(!effects[i].Properties.isSelfTargeted() || effects[i].Properties.HealPoints != 0){
				effects.RemoveAt(i);
				i--;
			}
		}

		if(effects.Count > 0){
			// Random.Range with ints excludes the upper bound, so the index stays inside the list.
			resultEffect = effects [Random.Range (0, effects.Count)];
		}

		if(resultEffect as Spell && (resultEffect as Spell).SpellProperties.MPCost > _maxMp){
			resultEffect = null;
		}

		return resultEffect;
	}

	/// <summary>
	/// Cards come before spells, and together with the pickers' rules this order decides which
	/// candidate wins.
	/// </summary>
	private List<EntityEffect> getAllEffects(List<string> _cards, List<string> _spells){
		List<EntityEffect> resultEffects = new List<EntityEffect>();
		resultEffects.AddRange (this.getCards(_cards).ConvertAll (x => (EntityEffect)x));
		resultEffects.AddRange (this.getSpells(_spells).ConvertAll (x => (EntityEffect)x));
		return resultEffects;
	}

	/// <summary>
	/// The last instance to awake becomes Instance.
	/// </summary>
	private void Awake(){
		_instance = this;
	}
}
