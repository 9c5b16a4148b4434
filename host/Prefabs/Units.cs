// The board unit prefabs BoardUnitsCreator instantiates (Resources "Characters/<Type>", one for every
// BoardEntityType with a class: the units and the mages) and the board obstacles the arena's
// BoardElementsRandomizer copies. Registered by RegisterUnits, which the battle builders call (the
// engine accepts prefab registrations at any time; a path already registered is kept).
using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		public const string CharactersFolder = "Characters/";

		/// <summary>The layer of a board unit's root (its CharacterController): none of the game's rays ask for it.</summary>
		public const int UnitRootLayer = 11;

		/// <summary>Host-only folder of the board obstacles BoardElementsRandomizer copies onto the board.</summary>
		public const string BoardElementsFolder = "Host/BoardElements/";
		/// <summary>The board obstacles' tag (SetupShieldIfTag raises a cover shield beside them) and layer (BoardField's collision rays).</summary>
		public const string ObstacleTag = "BoardObstacle";
		public const int ObstacleLayer = 12;
		/// <summary>The board obstacles: name and size in cells.</summary>
		public static readonly (string name, Vector2 size)[] BoardElements = { ("Rock", new Vector2(1f, 1f)), ("FallenLog", new Vector2(2f, 1f)) };

		/// <summary>Registers "Characters/&lt;Type&gt;" for every board entity type the game has a class for, and the board obstacles.</summary>
		public static void RegisterUnits()
		{
			foreach (var (name, size) in BoardElements)
			{
				string path = BoardElementsFolder + name;
				if (!registered.Contains(path))
				{
					string n = name;
					Vector2 s = size;
					Register(path, () => BoardElementPrefab(n, s));
				}
			}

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
		}

		/// <summary>An obstacle: BoardElement of that size with a collider over its cells, on the arena-collision layer.</summary>
		static GameObject BoardElementPrefab(string name, Vector2 size)
		{
			GameObject go = Build.Go(name);
			Build.Add<BoardElement>(go, ("size", size));
			GameObject body = Build.Go("Body", go);
			body.tag = ObstacleTag;
			body.layer = ObstacleLayer;
			BoxCollider box = Build.Add<BoxCollider>(body);
			box.size = new Vector3(size.x * 0.9f, 1.2f, size.y * 0.9f);
			box.center = new Vector3(0f, 0.6f, 0f);
			Build.Add<MeshRenderer>(body);
			return go;
		}

		/// <summary>
		/// A board unit: the component named after its type (GetComponent("&lt;Type&gt;")) on a
		/// CharacterController, its model "Mesh" first (the collider a tap selects, on the units layer
		/// 10, child of the entity as BoardInputController expects), animated through
		/// EntityAnimationController; a unit with a special attack plays its "&lt;Type&gt;_SpecialAttack" sound
		/// (BoardEntitySounds). Mages also summon their hidden units (UnitSummonVisualsController).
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
			if (System.Array.IndexOf(Specials.WithSpecial, type) >= 0)
				Build.Add<BoardEntitySounds>(go, ("specialAttackSound", type + "_SpecialAttack"));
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
	}
}
