// The world map's inspector data: where the map's pieces stand (the +x side of the start point,
// x 6..30, z -10..10), the cameras' settings, the chest's reward and the NPCs' walks.
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		#region World map

		/// <summary>The obstacle a tap behind it must walk around (layer 8, Collision).</summary>
		public static readonly Vector3 RockPosition = new Vector3(9f, 1f, 0f);
		public static readonly Vector3 RockSize = new Vector3(1f, 2f, 2f);

		/// <summary>Ground spots the player taps: one in the open, one behind the rock.</summary>
		public static readonly Vector3 WalkSpot = new Vector3(5f, 0f, 8f);
		public static readonly Vector3 BehindRock = new Vector3(14f, 0f, 0f);

		public const float TriggerRadius = 1f;

		public static readonly Vector3 CameraTriggerPosition = new Vector3(9.2f, 0f, 7.7f);
		public static readonly Vector3 TeleportPosition = new Vector3(11.8f, 0f, 5.5f);
		public static readonly Vector3 TeleportTarget = new Vector3(28f, 0f, 9f);
		public static readonly Vector3 ChestPosition = new Vector3(14.1f, 0f, -5.1f);
		/// <summary>On the way to the checkpoint: it opens the bridge and closes the gate.</summary>
		public static readonly Vector3 SetActivePosition = new Vector3(8.2f, 0f, -5.7f);
		public static readonly Vector3 CheckpointPosition = new Vector3(13.1f, 0f, -9.2f);
		/// <summary>Where a continue after the checkpoint puts the hero (tagged Respawn).</summary>
		public static readonly Vector3 CheckpointSpawn = new Vector3(16f, 0f, -9f);
		public static readonly Vector3 GatePosition = new Vector3(18f, 1f, -9f);
		public static readonly Vector3 BridgePosition = new Vector3(20f, 0f, -9f);
		public static readonly Vector3 VisualityPosition = new Vector3(6.8f, 0f, -8.7f);
		public static readonly Vector3 RuinsPosition = new Vector3(4f, 0f, -10f);
		public static readonly Vector3 FixedCameraTriggerPosition = new Vector3(28f, 0f, 4f);
		public static readonly Vector3 FixedCameraOffset = new Vector3(1.5f, 8f, 2.5f);

		/// <summary>The small triggers at the far edge: a well's animator, the hero's animation, a bush's collider.</summary>
		public static readonly Vector3 WellPosition = new Vector3(30f, 0f, -1f);
		public static readonly Vector3 PlayAnimationPosition = new Vector3(30f, 0f, 6.5f);
		public static readonly Vector3 BushTriggerPosition = new Vector3(30f, 0f, -10f);
		public static readonly Vector3 BushPosition = new Vector3(32f, 0f, -10f);

		/// <summary>The patrolling guard and the points it walks between.</summary>
		public static readonly Vector3 GuardPosition = new Vector3(24f, 0f, -5f);
		public static readonly Vector3[] GuardPatrol = { new Vector3(20f, 0f, -4f), new Vector3(28f, 0f, -4f), new Vector3(24f, 0f, -8f) };
		public const float GuardMinWait = 1f;
		public const float GuardMaxWait = 2f;

		/// <summary>The stalker follows the hero once the hero comes within its attention radius.</summary>
		public static readonly Vector3 StalkerPosition = new Vector3(24f, 0f, 4f);
		public const float StalkerAttentionRadius = 4f;
		/// <summary>A ground spot inside the stalker's attention radius, reached from the start in a straight line.</summary>
		public static readonly Vector3 NearStalker = new Vector3(20.5f, 0f, 5f);

		/// <summary>
		/// What only the first act-1 level holds, on the -x,-z side: an animation trigger, the chaser's
		/// zone (it walks its path from its start, then goes for the hero) and the buried skeleton with a
		/// ground spot inside its attention sphere; each spot is reached in a straight line from the last.
		/// </summary>
		public const AllScenes CryptLevel = AllScenes.Level_05_Act1_chapter_1;
		public static readonly Vector3 AnimationTriggerPosition = new Vector3(-3f, 0f, -8f);
		public static readonly Vector3 ChaserZone = new Vector3(-13f, 0f, -10f);
		public static readonly Vector3 ChaserPosition = new Vector3(-20f, 0f, -14f);
		public static readonly Vector3[] ChaserPath = { new Vector3(-20f, 0f, -8f), new Vector3(-16f, 0f, -6f) };
		public static readonly Vector3 SkeletonPosition = new Vector3(-8f, 0f, -14f);
		public const float SkeletonAttentionRadius = 3f;
		public static readonly Vector3 NearSkeleton = new Vector3(-10f, 0f, -13f);

		#endregion

		#region Treasure

		public const int ChestGold = 50;
		public const float ChestOpeningLength = 1.2f;

		#endregion

		#region Cameras

		/// <summary>The level's main camera: a wide view, so a tap reaches the map's pieces.</summary>
		public const float MainCameraFieldOfView = 60f;

		/// <summary>The world camera's follow (CameraSettings.worldCamera): high and behind the hero.</summary>
		public const float WorldCameraHeight = 20f;
		public const float WorldCameraDistance = 14f;

		/// <summary>What the CameraTrigger switches to while the hero is inside: a closer view.</summary>
		public const float CloseCameraHeight = 8f;
		public const float CloseCameraDistance = 6f;

		/// <summary>Free camera: the facade's start distance and the layers the camera keeps in front of.</summary>
		public const float FreeCameraDistance = 8f;
		public const int CameraObstacleLayers = 1 << WorldMap.CollisionLayer;

		#endregion
	}
}
