// The board unit prefabs BoardUnitsCreator instantiates (Resources "Characters/<Type>", one for every
// BoardEntityType with a class: the units and the mages), and the board's own prefabs (field markers,
// attack arrow, unit marker). Registered by RegisterUnits, which the battle builders call (the engine
// accepts prefab registrations at any time; a path already registered is kept).
using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		public const string CharactersFolder = "Characters/";

		/// <summary>The layer of a board unit's root (its CharacterController): none of the game's rays ask for it.</summary>
		public const int UnitRootLayer = 11;

		/// <summary>Registers "Characters/&lt;Type&gt;" for every board entity type the game has a class for.</summary>
		public static void RegisterUnits()
		{
			foreach (BoardEntityType type in System.Enum.GetValues(typeof(BoardEntityType)))
			{
				if (type == BoardEntityType.Undefined || Build.GameType(type.ToString()) == null)
					continue;
				string path = CharactersFolder + type;
				if (registered.Contains(path))
					continue;
				BoardEntityType t = type;
				Register(path, () => BoardUnit(t));
			}

			// The heroes are the player's board mage: like every mage they summon their hidden units
			// at the battle's start. (To move into Hero() in Characters.cs: the hero prefabs are
			// loaded before any battle builder runs, so the component is added to the loaded assets.)
			foreach (string hero in new[] { "Paladin", "Mage", "Elf" })
			{
				GameObject asset = Resources.Load(HeroesFolder + hero) as GameObject;
				if (asset != null && asset.GetComponent<UnitSummonVisualsController>() == null)
					asset.AddComponent<UnitSummonVisualsController>();
			}
		}

		/// <summary>
		/// A board unit: the component named after its type (GetComponent("&lt;Type&gt;")) on a
		/// CharacterController, its model "Mesh" first (the collider a tap selects, on the units layer
		/// 10, child of the entity as BoardInputController expects), animated through
		/// EntityAnimationController. Mages also summon their hidden units (UnitSummonVisualsController).
		/// </summary>
		static GameObject BoardUnit(BoardEntityType type)
		{
			GameObject go = Build.Go(type.ToString());
			go.layer = UnitRootLayer;
			GameObject mesh = Mesh(go);
			mesh.layer = Build.UnitsLayer;
			Walker(go, 0.4f);
			Component entity = go.AddComponent(Build.GameType(type.ToString()));
			Fields.Set(entity, "mesh", mesh);
			GameObject chest = Build.Go("Chest", mesh, new Vector3(0f, 1.2f, 0f));
			Fields.Set(entity, "chestTransform", chest.transform);
			GameObject mark = Build.Go("SelectionMark", go);
			Fields.Set(entity, "selectionMark", Build.Add<EntityMark>(mark));
			Build.Add<EntityAnimationController>(go, ("animator", mesh.GetComponent<Animator>()));
			if (entity is Undead)
			{
				// The skeleton keeps its object on death: its regular model gives way to a heap of bones.
				GameObject death = Build.Go("DeathModel", mesh);
				Build.Add<MeshRenderer>(Build.Go("Bones", death));
				Animation fall = Build.Add<Animation>(death);
				fall.clip = new AnimationClip("Collapse", 1f);
				death.SetActive(false);
				Fields.Set(entity, "regularModel", mesh.transform.Find("Body").gameObject);
				Fields.Set(entity, "deathModel", death);
			}
			if (entity is Mage)
			{
				Build.Add<UnitSummonVisualsController>(go, ("animationTime", 0.5f));
				if (entity is PlayerMage)
					Fields.Set(entity, "validUnitTypes", new System.Collections.Generic.List<BoardEntityType>());
			}
			return go;
		}

		/// <summary>A board marker (field, arrow, unit marker): blank art under a root of that name.</summary>
		public static GameObject BoardMarker(string name)
		{
			GameObject go = Build.Go(name);
			Build.Go("Mesh", go);
			return go;
		}
	}
}
