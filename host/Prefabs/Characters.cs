// Character prefabs: the three heroes (referenced by GameMaster's inspector), Anna
// (Resources "Characters/Anna") and the follower (Resources "Characters/Followers/<name>").
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>
		/// A hero: the world walker (PlayerEntity driven by PlayerControllerAttribute, on a
		/// CharacterController, animated through EntityAnimationController and an Animator on its mesh)
		/// and the board mage of its kind (PlayerPaladin, PlayerMage or PlayerElfMage) on the same
		/// object, as BattleMaster and PlayerStats find them on "Player"; like every mage it summons its
		/// hidden units at a battle's start (UnitSummonVisualsController). The PlayerEntity comes first,
		/// so GetComponent&lt;Entity&gt;() gives the walker.
		/// </summary>
		static GameObject Hero(string name, PlayerCharacterType type)
		{
			GameObject go = Build.Go(name);
			go.tag = "Player";
			go.layer = Build.PlayerLayer;
			GameObject mesh = Mesh(go);

			Walker(go, 0.4f);
			Build.Add<PlayerEntity>(go, ("mesh", mesh), ("_unitType", BoardEntityType.Undefined));
			Build.Add<EntityAnimationController>(go, ("animator", mesh.GetComponent<Animator>()));
			Build.Add<PlayerControllerAttribute>(go);
			Build.Add<UnitSummonVisualsController>(go);

			List<BoardEntityType> army;
			switch (type)
			{
				case PlayerCharacterType.Mage:
					army = new List<BoardEntityType> { BoardEntityType.Undead, BoardEntityType.Ghost, BoardEntityType.DeathAngel };
					Build.Add<PlayerMage>(go, ("mesh", mesh), ("validUnitTypes", army));
					break;
				case PlayerCharacterType.Elf:
					army = new List<BoardEntityType> { BoardEntityType.ElfCrossbowman, BoardEntityType.ElfAssassin, BoardEntityType.Troll };
					Build.Add<PlayerElfMage>(go, ("mesh", mesh), ("validUnitTypes", army));
					break;
				default:
					army = new List<BoardEntityType> { BoardEntityType.Pesant, BoardEntityType.Crossbowman, BoardEntityType.Templar };
					Build.Add<PlayerPaladin>(go, ("mesh", mesh), ("validUnitTypes", army));
					break;
			}
			return go;
		}

		/// <summary>Anna: a board entity (Ann) that follows the hero in the world (AnnControllerAttribute).</summary>
		static GameObject Anna()
		{
			GameObject go = Build.Go("Anna");
			GameObject mesh = Mesh(go);
			Walker(go, 0.35f);
			Build.Add<Ann>(go, ("mesh", mesh));
			Build.Add<EntityAnimationController>(go, ("animator", mesh.GetComponent<Animator>()));
			Build.Add<AnnControllerAttribute>(go);
			return go;
		}

		/// <summary>A follower (Cedric): a FollowingCharacter that follows the hero (FollowingCharacterAttribute).</summary>
		static GameObject Follower(string name)
		{
			GameObject go = Build.Go(name);
			GameObject mesh = Mesh(go);
			Walker(go, 0.4f);
			Build.Add<FollowingCharacter>(go, ("mesh", mesh));
			Build.Add<EntityAnimationController>(go, ("animator", mesh.GetComponent<Animator>()));
			Build.Add<FollowingCharacterAttribute>(go);
			return go;
		}

		/// <summary>The CharacterController a walking character stands on (feet at the object's origin).</summary>
		internal static CharacterController Walker(GameObject go, float radius)
		{
			CharacterController cc = Build.Add<CharacterController>(go);
			cc.radius = radius;
			cc.height = 1.8f;
			cc.center = new Vector3(0f, 0.9f, 0f);
			return cc;
		}

		/// <summary>
		/// The model: "Mesh" (the first child, as Entity expects) with the Animator, a skinned renderer,
		/// a head bone, and the collider a board entity switches with Enable/Disable (a trigger, so it
		/// never blocks its own CharacterController; rays still hit it).
		/// </summary>
		internal static GameObject Mesh(GameObject owner)
		{
			GameObject mesh = Build.Go("Mesh", owner);
			Build.Add<Animator>(mesh);
			BoxCollider box = Build.Add<BoxCollider>(mesh);
			box.size = new Vector3(0.8f, 1.8f, 0.8f);
			box.center = new Vector3(0f, 0.9f, 0f);
			box.isTrigger = true;
			GameObject body = Build.Go("Body", mesh);
			Build.Add<SkinnedMeshRenderer>(body);
			Build.Go("HeadNub", mesh, new Vector3(0f, 1.8f, 0f));
			return mesh;
		}
	}
}
