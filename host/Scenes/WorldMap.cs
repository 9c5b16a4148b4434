// The world map of a campaign level: the cameras (CameraManager, the level's CameraSettings, the main
// camera QualityCameraSettings spawns, the free camera's inputs), an obstacle the tap-to-walk path
// goes around, one of each map trigger of this area under level.Triggers (checkpoint, teleport,
// camera, custom camera, set-active, visuality, treasure, static and play animation, sphere collider
// change; the stalker's attention trigger), a patrolling guard and a stalker that
// follows the hero; one level adds an animation trigger, a chaser and a buried skeleton.
// Ann and the follower come from their prefabs (GameMaster and the factory spawn them).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		static partial void AddWorld(Level level)
		{
			WorldMap.Build(level);
		}
	}

	public static class WorldMap
	{
		public const int IgnoreRaycastLayer = 2;
		public const int CollisionLayer = 8;

		public static void Build(CampaignLevelScene.Level level)
		{
			WorldPrefabs.RegisterAll();
			Cameras(level);
			Obstacles(level);
			Triggers(level);
			Characters(level);
			if (level.Scene == GameData.CryptLevel)
				Crypt(level);
		}

		#region Cameras

		static void Cameras(CampaignLevelScene.Level level)
		{
			// The level's own CameraSettings: SettingObjectLoader spawns no other one while an object
			// of that name is in the scene.
			GameObject settings = Host.Build.Go("CameraSettings");
			Host.Build.Add<CameraSettings>(settings,
				("worldCamera", FollowCamera(GameData.WorldCameraHeight, GameData.WorldCameraDistance)));

			Host.Build.Add<CameraManager>(Host.Build.Go("CameraManager"));
			Host.Build.Add<AccelerometerCameraOffset>(Host.Build.Go("AccelerometerCameraOffset"));

			// The main camera comes from QualityCameraSettings (Resources "Cameras/<name>" for the
			// quality level), which hands it to CameraManager; the builder's placeholder goes.
			if (level.MainCamera != null)
				Object.DestroyImmediate(level.MainCamera.gameObject);
			level.MainCamera = null;
			var perQuality = new List<QualityCameraSettings.QualityToCamera>();
			foreach (QualityProfiler.QualityLevel q in System.Enum.GetValues(typeof(QualityProfiler.QualityLevel)))
				perQuality.Add(Fields.New<QualityCameraSettings.QualityToCamera>(("quality", q), ("cameraPrefabName", WorldPrefabs.MainCameraName)));
			Host.Build.Add<QualityCameraSettings>(Host.Build.Go("QualityCameraSettings"), ("qualityLevelCameras", perQuality));

			FreeCamera(level);
		}

		static CameraProperties FollowCamera(float height, float distance)
		{
			return Fields.New<CameraProperties>(("height", height), ("distance", distance));
		}

		/// <summary>
		/// The free camera: the input facade and its tilt and mouse inputs, and a custom camera
		/// trigger over the whole map that gives the world camera FreeCameraExProperties. The object
		/// switches itself off on Awake unless the free camera is on in the options.
		/// </summary>
		static void FreeCamera(CampaignLevelScene.Level level)
		{
			GameObject go = Host.Build.Go("FreeCamera");
			FreeCameraOnly(go);
			LayerMask obstacles = GameData.CameraObstacleLayers;
			FreeCameraInputFacade facade = Host.Build.Add<FreeCameraInputFacade>(go,
				("distance", GameData.FreeCameraDistance),
				("cameraObstacleLayers", obstacles));
			// Tilt beyond 0.7 g from the calibrated pose turns the camera; a device at rest does not.
			Host.Build.Add<FreeCameraAccelerometerInput>(go,
				("inputFacade", facade),
				("horizontalSensitivityCurve", DeadZoneCurve()),
				("verticalSensitivityCurveY", DeadZoneCurve()));
			Host.Build.Add<FreeCameraPCInput>(go, ("inputFacade", facade));

			GameObject trigger = TriggerObject("FreeCameraTrigger", go, Vector3.zero, 500f);
			FreeCameraExPropertiesHolder holder = Host.Build.Add<FreeCameraExPropertiesHolder>(trigger,
				("properties", new FreeCameraExProperties()));
			Host.Build.Add<CustomCameraTrigger>(trigger,
				("propertiesHolder", holder),
				("returnToOldCameraWhenExit", false));
		}

		/// <summary>The object switches itself off on Awake unless the free camera is on in the options.</summary>
		public static void FreeCameraOnly(GameObject go)
		{
			Host.Build.Add<SettingDependentState>(go,
				("keyToCheck", SettingDependentState.Key.USE_FREE_CAMERA),
				("actionToTake", SettingDependentState.Action.DEACTIVATE_ON_AWAKE),
				("actionIfKeyPresent", false));
		}

		static AnimationCurve DeadZoneCurve()
		{
			return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.7f, 0f), new Keyframe(1f, 1f));
		}

		#endregion

		#region Obstacles

		/// <summary>A rock on the Collision layer between the start and the spot behind it, and the two walk spots.</summary>
		static void Obstacles(CampaignLevelScene.Level level)
		{
			GameObject rock = Host.Build.Go("Rock", level.World, GameData.RockPosition);
			rock.layer = CollisionLayer;
			BoxCollider box = Host.Build.Add<BoxCollider>(rock);
			box.size = GameData.RockSize;
			Host.Build.Add<MeshRenderer>(rock);

			Host.Build.Go("WalkSpot", level.World, GameData.WalkSpot);
			Host.Build.Go("BehindRock", level.World, GameData.BehindRock);
			Host.Build.Go("NearStalker", level.World, GameData.NearStalker);
		}

		#endregion

		#region Triggers

		/// <summary>A trigger sphere on the Ignore Raycast layer (taps and path casts pass through it).</summary>
		public static GameObject TriggerObject(string name, GameObject parent, Vector3 position, float radius)
		{
			GameObject go = Host.Build.Go(name, parent, position);
			go.layer = IgnoreRaycastLayer;
			SphereCollider sphere = Host.Build.Add<SphereCollider>(go);
			sphere.radius = radius;
			sphere.isTrigger = true;
			return go;
		}

		static void Triggers(CampaignLevelScene.Level level)
		{
			GameObject parent = level.Triggers;

			// Checkpoint: a continue starts at its spawn point, tagged Respawn as RespawnManager finds them.
			GameObject spawn = Host.Build.Go("CheckpointSpawn", level.World, GameData.CheckpointSpawn);
			spawn.tag = "Respawn";
			GameObject checkpoint = TriggerObject("Checkpoint", parent, GameData.CheckpointPosition, GameData.TriggerRadius);
			Host.Build.Add<Checkpoint>(checkpoint, ("respawnPoint", spawn.transform));

			// Set-active: on the way to the checkpoint, it puts the bridge up and takes the gate
			// away; the gate's state is kept with the checkpoint.
			GameObject gate = Host.Build.Go("Gate", level.World, GameData.GatePosition);
			Host.Build.Add<MeshRenderer>(gate);
			Host.Build.Add<ObjectStatePreserver>(gate);
			GameObject bridge = Host.Build.Go("Bridge", level.World, GameData.BridgePosition);
			Host.Build.Add<MeshRenderer>(bridge);
			bridge.SetActive(false);
			GameObject setActive = TriggerObject("SetActiveTrigger", parent, GameData.SetActivePosition, GameData.TriggerRadius);
			Host.Build.Add<SetActiveTrigger>(setActive,
				("toActivate", new[] { bridge }),
				("toDeactivate", new[] { gate }));

			// Visuality: shows the ruins (object and renderers).
			GameObject ruins = Host.Build.Go("Ruins", level.World, GameData.RuinsPosition);
			Host.Build.Add<MeshRenderer>(ruins).enabled = false;
			ruins.SetActive(false);
			GameObject visuality = TriggerObject("VisualityTrigger", parent, GameData.VisualityPosition, GameData.TriggerRadius);
			Host.Build.Add<VisualityTrigger>(visuality,
				("manipulateRenderers", true),
				("show", true),
				("objectsToManipulate", new List<GameObject> { ruins }));

			// Teleport: to the far end of the map.
			GameObject target = Host.Build.Go("TeleportTarget", level.World, GameData.TeleportTarget);
			GameObject teleport = TriggerObject("TeleportTrigger", parent, GameData.TeleportPosition, GameData.TriggerRadius);
			Host.Build.Add<TeleportPlayerTrigger>(teleport, ("teleportPosition", target.transform));

			// Camera: a closer follow while the hero is inside.
			GameObject camera = TriggerObject("CameraTrigger", parent, GameData.CameraTriggerPosition, GameData.TriggerRadius);
			Host.Build.Add<CameraTrigger>(camera,
				("newProperties", FollowCamera(GameData.CloseCameraHeight, GameData.CloseCameraDistance)),
				("returnToOldCameraWhenExit", true));

			// Custom camera: a fixed offset from the hero while inside.
			GameObject fixedCamera = TriggerObject("FixedCameraTrigger", parent, GameData.FixedCameraTriggerPosition, GameData.TriggerRadius);
			FixedCameraExPropertiesHolder holder = Host.Build.Add<FixedCameraExPropertiesHolder>(fixedCamera,
				("properties", Fields.New<FixedCameraExProperties>(("relativeToPlayerCameraTargetOffset", GameData.FixedCameraOffset))));
			Host.Build.Add<CustomCameraTrigger>(fixedCamera,
				("propertiesHolder", holder),
				("returnToOldCameraWhenExit", true));

			// Static animation: the well's animator knows while the hero is near.
			GameObject well = TriggerObject("WellTrigger", parent, GameData.WellPosition, GameData.TriggerRadius);
			Animator wellAnimator = Host.Build.Add<Animator>(Host.Build.Go("Well", well));
			Host.Build.Add<StaticAnimationTrigger>(well, ("animator", wellAnimator));

			// Play animation: the hero attacks the air.
			GameObject play = TriggerObject("PlayAnimationTrigger", parent, GameData.PlayAnimationPosition, GameData.TriggerRadius);
			Host.Build.Add<PlayAnimationTrigger>(play, ("animToPlay", EntityAnimation.ATTACK));

			// Sphere collider change: the bush's solid collider turns into a small trigger.
			GameObject bush = Host.Build.Go("Bush", level.World, GameData.BushPosition);
			bush.layer = CollisionLayer;
			Host.Build.Add<SphereCollider>(bush).radius = 1f;
			GameObject bushTrigger = TriggerObject("BushTrigger", parent, GameData.BushTriggerPosition, GameData.TriggerRadius);
			Host.Build.Add<SphereColliderChangeTrigger>(bushTrigger, ("targetCollider", bush.GetComponent<SphereCollider>()));

			Chest(parent);
		}

		/// <summary>
		/// The chest: a trigger box, the legacy "Opening" clip, a lid with its renderer, and the
		/// gold reward it shows in the unlocked popup and gives.
		/// </summary>
		static void Chest(GameObject parent)
		{
			GameObject chest = Host.Build.Go("Chest", parent, GameData.ChestPosition);
			chest.layer = IgnoreRaycastLayer;
			BoxCollider box = Host.Build.Add<BoxCollider>(chest);
			box.size = new Vector3(1.2f, 1f, 1.2f);
			box.center = new Vector3(0f, 0.5f, 0f);
			box.isTrigger = true;
			Animation animation = Host.Build.Add<Animation>(chest);
			// The lid holds its open pose at the clip's end (ClampForever), so an opened chest stays open.
			AnimationClip opening = new AnimationClip("Opening", GameData.ChestOpeningLength);
			opening.wrapMode = WrapMode.ClampForever;
			animation.AddClip(opening, "Opening");
			GameObject lid = Host.Build.Go("Lid", chest, new Vector3(0f, 0.8f, 0f));
			Host.Build.Add<MeshRenderer>(lid);
			Host.Build.Add<PopupElement>(chest, ("gold", GameData.ChestGold));
			Host.Build.Add<TreasureTrigger>(chest);
		}

		#endregion

		#region Characters

		static void Characters(CampaignLevelScene.Level level)
		{
			// The guard walks between its points, waiting a moment at each.
			GameObject guard = Walker("Guard", level.World, GameData.GuardPosition);
			var points = new List<GameObject>();
			for (int i = 0; i < GameData.GuardPatrol.Length; i++)
				points.Add(Host.Build.Go("GuardPoint" + (i + 1), level.World, GameData.GuardPatrol[i]));
			Host.Build.Add<NPCPatrolingAttribute>(guard,
				("pointsOfInterest", points.ToArray()),
				("minWaitTime", GameData.GuardMinWait),
				("maxWaitTime", GameData.GuardMaxWait));

			// The stalker follows the hero while the hero is within its attention sphere.
			GameObject stalker = Walker("Stalker", level.World, GameData.StalkerPosition);
			Attention(TriggerObject("Attention", stalker, Vector3.zero, GameData.StalkerAttentionRadius), Host.Build.Add<DynamicEnemyAttribute>(stalker));
		}

		/// <summary>The enemy's attention trigger on that sphere, and the enemy's reference to it.</summary>
		static void Attention(GameObject sphere, DynamicEnemyAttribute enemy)
		{
			Fields.Set(enemy, "attentionTrigger", Host.Build.Add<AttentionTrigger>(sphere, ("owner", enemy)));
		}

		/// <summary>
		/// One level's own pieces: an animation trigger that plays its AnimationPlayer once; a chaser
		/// that, once the hero is in its zone, walks its StepsMover path, then chases the hero and stops
		/// where its trigger sphere meets him; and a skeleton buried until the hero is within its
		/// attention sphere, which rises and then follows.
		/// </summary>
		static void Crypt(CampaignLevelScene.Level level)
		{
			GameObject cave = TriggerObject("AnimationTrigger", level.Triggers, GameData.AnimationTriggerPosition, GameData.TriggerRadius);
			GameObject cutscene = Host.Build.Go("CaveAnimation", cave);
			Host.Build.Add<AnimationTrigger>(cave, ("cutsceneToPlay",
				Host.Build.Add<AnimationPlayer>(cutscene, ("animator", Host.Build.Add<Animator>(cutscene)))));

			GameObject chaser = Walker("Chaser", level.World, GameData.ChaserPosition);
			SphereCollider reach = Host.Build.Add<SphereCollider>(chaser);
			reach.radius = 1f;
			reach.center = new Vector3(0f, 0.9f, 0f);
			reach.isTrigger = true;
			GameObject path = Host.Build.Go("ChaserPath", level.World);
			var points = new List<Transform>();
			for (int i = 0; i < GameData.ChaserPath.Length; i++)
				points.Add(Host.Build.Go("ChaserPoint" + (i + 1), path, GameData.ChaserPath[i]).transform);
			StepsMover steps = Host.Build.Add<StepsMover>(path,
				("moverTransform", Host.Build.Go("Mover", path, GameData.ChaserPosition).transform),
				("pointList", points.ToArray()));
			Attention(TriggerObject("ChaserZone", level.Triggers, GameData.ChaserZone, GameData.TriggerRadius),
				Host.Build.Add<PlayerFollowingAttribute>(chaser, ("stepsMover", steps)));

			GameObject skeleton = Walker("Skeleton", level.World, GameData.SkeletonPosition);
			Attention(TriggerObject("Attention", skeleton, Vector3.zero, GameData.SkeletonAttentionRadius),
				Host.Build.Add<SkeletonAttribute>(skeleton,
					("modelToTransform", skeleton.transform.Find("Mesh")),
					("risingParticle", Host.Build.Add<ParticleSystem>(Host.Build.Go("RisingDust", skeleton)))));
			Host.Build.Go("NearSkeleton", level.World, GameData.NearSkeleton);
		}

		/// <summary>
		/// A world walker: WorldEntity on a CharacterController (feet at the origin), its model as the
		/// first child with the Animator, and the animation controller.
		/// </summary>
		static GameObject Walker(string name, GameObject parent, Vector3 position)
		{
			GameObject go = Host.Build.Go(name, parent, position);
			go.layer = 0;
			GameObject mesh = Host.Build.Go("Mesh", go);
			Animator animator = Host.Build.Add<Animator>(mesh);
			Host.Build.Add<SkinnedMeshRenderer>(Host.Build.Go("Body", mesh));
			CharacterController cc = Host.Build.Add<CharacterController>(go);
			cc.radius = 0.4f;
			cc.height = 1.8f;
			cc.center = new Vector3(0f, 0.9f, 0f);
			Host.Build.Add<WorldEntity>(go, ("mesh", mesh));
			Host.Build.Add<EntityAnimationController>(go, ("animator", animator));
			return go;
		}

		#endregion
	}
}
