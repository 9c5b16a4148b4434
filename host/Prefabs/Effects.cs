// The spells and cards of the EffectsDatabase: one object per spell or card (named after it, as the
// database, the recognizer and EntityEffects.hasEffect look them up), with its EffectProperties,
// presentation data and, for a spell, its MP cost and point-cloud gesture template.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class BattleSetup
	{
		/// <summary>The arena's EffectsDatabase gets every spell and card, under its own object.</summary>
		static partial void AddSpellsAndCards(Arena arena)
		{
			Effects.Fill(arena.Effects, arena.Effects.gameObject);
			// The gesture helper: the emitter it moves along a spell's points (copied at its Start)
			// and the camera that turns a finger's screen point into the emitter's place.
			if (arena.SpellRenderer != null)
			{
				GameObject emitter = Build.Go("SpellHelperEmitter", arena.SpellRenderer.gameObject);
				Build.Go("Particles", emitter);
				emitter.SetActive(false);
				Fields.Set(arena.SpellRenderer, "spellHelperEmitter", emitter);
				Fields.Set(arena.SpellRenderer, "spellRenderingCamera", arena.BattleCamera);
			}
		}

		/// <summary>The spellbook's contents: the spell and card graphics its slots show, and the slots' click messages.</summary>
		static partial void AddBattleGui(GameObject battleGui, GameObject hubObject)
		{
			Effects.AddSlotItems(battleGui);
		}
	}

	public static class Effects
	{
		/// <summary>
		/// Builds every spell and card of GameData under parent (inactive holders: the database only
		/// references them) and adds them to the database's spells and cards.
		/// </summary>
		public static void Fill(EffectsDatabase db, GameObject parent)
		{
			GameObject spellsRoot = Build.Go("Spells", parent);
			GameObject cardsRoot = Build.Go("Cards", parent);
			var spells = (SpellsDatabase)Fields.Get(db, "spells");
			var cards = (CardsDatabase)Fields.Get(db, "cards");
			foreach (GameData.SpellEntry entry in GameData.Spells)
				spells.addItem(Spell(entry, spellsRoot));
			foreach (GameData.CardEntry entry in GameData.Cards)
				cards.addItem(Card(entry, cardsRoot));
		}

		/// <summary>
		/// Gives the battle GUI's SpellSlots and CardSlots their graphics ("&lt;Name&gt;Spell" and
		/// "&lt;Name&gt;Card", each with a GUISlotPlacement, an icon and its name) and makes each slot
		/// clickable (a UISlotMessage naming the graphic it holds to its SlotsObject).
		/// </summary>
		public static void AddSlotItems(GameObject battleGui)
		{
			foreach (SlotsObject slots in battleGui.GetComponentsInChildren<SlotsObject>(true))
			{
				bool spells = slots is SpellSlots;
				GameObject items = Build.Go(spells ? "SpellItems" : "CardItems", slots.gameObject);
				if (spells)
				{
					foreach (GameData.SpellEntry entry in GameData.Spells)
						SlotItem(items, entry.Name + "Spell", entry.Icon, entry.NameKey);
				}
				else
				{
					foreach (GameData.CardEntry entry in GameData.Cards)
						SlotItem(items, entry.Name + "Card", entry.Icon, entry.NameKey);
				}
				Fields.Set(slots, "itemsParent", items);
				foreach (GameObject slot in (List<GameObject>)Fields.Get(slots, "availableSlots"))
				{
					if (slot.GetComponent<Collider>() == null)
						Build.Hitbox(slot, 0.25f, 0.25f);
					if (slot.GetComponent<UISlotMessage>() == null)
						Build.Add<UISlotMessage>(slot, ("target", slots));
				}
			}
		}

		static void SlotItem(GameObject parent, string name, string icon, string nameKey)
		{
			GameObject go = Build.Go(name, parent);
			Build.Add<GUISlotPlacement>(go);
			Build.Sprite(go, "Icon", icon, Vector2.zero);
			Build.LocalizedLabel(go, "Name", nameKey, new Vector2(0f, 0.1f));
		}

		/// <summary>The gesture template of a spell: its strokes' points, name = the spell's name.</summary>
		public static PointCloudGestureTemplate Gesture(GameData.SpellEntry entry)
		{
			var template = ScriptableObject.CreateInstance<PointCloudGestureTemplate>();
			template.name = entry.Name;
			for (int stroke = 0; stroke < entry.Gesture.Length; stroke++)
			{
				Vector2[] points = entry.Gesture[stroke];
				for (int i = 0; i < points.Length; i++)
				{
					// Each segment is laid down in small steps, as a recorded stroke is.
					if (i > 0)
					{
						for (int k = 1; k < 8; k++)
						{
							Vector2 p = Vector2.Lerp(points[i - 1], points[i], k / 8f);
							template.AddPoint(stroke, p.x, p.y);
						}
					}
					template.AddPoint(stroke, points[i].x, points[i].y);
				}
			}
			return template;
		}

		public static Spell Spell(GameData.SpellEntry entry, GameObject parent)
		{
			GameObject go = Build.Go(entry.Name, parent);
			Spell spell;
			switch (entry.Kind)
			{
				case GameData.SpellKind.Teleport: spell = go.AddComponent<TeleportSpell>(); break;
				case GameData.SpellKind.Puppet: spell = go.AddComponent<PuppetSpell>(); break;
				case GameData.SpellKind.RiseTheDead: spell = go.AddComponent<RiseTheDead>(); break;
				default: spell = go.AddComponent<Spell>(); break;
			}
			Build.Set(spell,
				("spellNameKey", entry.NameKey),
				("spellData", Fields.New<SpellData>(("gesture", Gesture(entry)), ("spellDescriptionKey", entry.DescriptionKey))),
				("spellProperties", Fields.New<SpellProperties>(("mpCost", entry.MP))),
				("description", Fields.New<Spell.SpellDescription>(("battleEffectMessageKey", entry.EffectKey))),
				("properties", Fields.New<EffectProperties>(
					("selfTargeted", entry.SelfTargeted),
					("affectsSingleUnit", entry.SingleUnit),
					("forMage", entry.ForMage),
					("turnDuration", entry.Turns),
					("damagePoints", entry.Damage),
					("healPoints", entry.Heal),
					("bonusDefensePoints", entry.BonusDefense),
					("bonusAttackPoints", entry.BonusAttack),
					("validatePossibleUnitsBasedOnCost", entry.ValidateByCost))),
				("effectData", EffectData(entry.Sound, entry.Icon)));
			return spell;
		}

		public static Card Card(GameData.CardEntry entry, GameObject parent)
		{
			GameObject go = Build.Go(entry.Name, parent);
			Card card;
			if (entry.ArrangeUnits)
				card = Build.Add<ArrangeUnits>(go, ("arrangeDistance", entry.ArrangeDistance));
			else
				card = go.AddComponent<Card>();
			Build.Set(card,
				("cardName", entry.Name),
				("cardNameKey", entry.NameKey),
				("cardData", Fields.New<CardData>(("labelName", entry.LabelKey))),
				("description", Fields.New<Card.CardDescription>(("battleEffectMessageKey", entry.EffectKey))),
				("properties", Fields.New<EffectProperties>(
					("selfTargeted", entry.SelfTargeted),
					("affectsSingleUnit", entry.SingleUnit),
					("turnDuration", entry.Turns),
					("damagePoints", entry.Damage),
					("healPoints", entry.Heal),
					("bonusAttackPoints", entry.BonusAttack),
					("bonusDefensePoints", entry.BonusDefense))),
				("effectData", EffectData(entry.Sound, entry.Icon)));
			return card;
		}

		static EffectData EffectData(string sound, string icon)
		{
			return Fields.New<EffectData>(("soundEffect", sound ?? ""), ("nguiSpriteName", icon));
		}
	}
}
