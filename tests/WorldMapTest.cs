using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Walking the world map by taps, its triggers, the checkpoint, the chest, the NPCs and
/// the cameras, in the campaign level the host builds, through the host's runner.
/// </summary>
public class WorldMapTest : HostTest
{
	const string Level = "Level_05_Act1_chapter_1";

	/// <summary>The level started directly, the camera settled behind the hero.</summary>
	void StartLevel()
	{
		Start(Level);
		Run("wait 3");
	}

	/// <summary>Main menu, Continue, and the loader's way into the saved level.</summary>
	string ContinueFromTheMenu()
	{
		Restart();
		return Run("wait 2\nclick Continue\nwait 8\nscreen");
	}

	static Vector3 At(string name)
	{
		return Runner.FindActive(name).transform.position;
	}

	static Vector3 Hero
	{
		get { return GameMaster.Instance.Player.transform.position; }
	}

	static float Flat(Vector3 a, Vector3 b)
	{
		return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));
	}

	static Transform MainCamera
	{
		get { return CameraManager.Instance.MainCamera.transform; }
	}

	static GameObject[] ActiveWalkPoints()
	{
		return Engine.AllGameObjects.Where(go => go.name == "WalkPoint(Clone)" && go.activeInHierarchy).ToArray();
	}

	[Fact]
	public void ATapWalksAroundTheRockOrStraightWithThePathMarkers()
	{
		StartLevel();
		Vector3 behindRock = At("BehindRock");

		// Behind the rock: the route shown goes around it, and so does the hero.
		string tap = Run("tapat BehindRock");
		Assert.Contains("MasterAudio.PlaySound3DFollowTransform TapPlayerPath", tap);
		Assert.Contains(ActiveWalkPoints(), p => p.transform.position.x > 8f && p.transform.position.x < 10f && Mathf.Abs(p.transform.position.z) > 1.5f);
		float widest = 0f;
		for (int i = 0; i < 25; i++)
		{
			Run("wait 0.2");
			if (Hero.x > 8.5f && Hero.x < 9.5f)
				widest = Mathf.Max(widest, Mathf.Abs(Hero.z));
		}
		Assert.True(widest > 1.4f, "the hero passed the rock at |z| " + widest);
		Assert.True(Flat(Hero, behindRock) < 0.2f, "hero at " + Hero);

		// In the open: straight there, the markers and the cross at the end on the way.
		Run("tapat WalkSpot");
		Assert.NotEmpty(ActiveWalkPoints());
		Assert.True(Runner.FindActiveOrNull("CrossPoint(Clone)") != null);
		Vector3 from = Hero;
		Run("wait 1");
		Vector3 way = At("WalkSpot") - from, gone = Hero - from;
		Assert.True(Vector3.Cross(way.normalized, gone).magnitude < 0.1f, "off the straight line: " + Hero);
		Run("wait 4");
		Assert.True(Flat(Hero, At("WalkSpot")) < 0.2f, "hero at " + Hero);
		Assert.Empty(ActiveWalkPoints());
	}

	[Fact]
	public void TheCheckpointSavesTheSpawnAndTheGateAndAContinueStartsThere()
	{
		StartLevel();
		Assert.Null(Runner.FindActiveOrNull("Bridge"));
		// On the way the set-active trigger puts the bridge up and takes the gate away.
		string walk = Run("tapat Checkpoint\nwait 5");
		Assert.Contains("Checkpoint: Checkpoint", walk);
		Assert.NotNull(Runner.FindActiveOrNull("Bridge"));
		Assert.Null(Runner.FindActiveOrNull("Gate"));
		Assert.Equal(Level, PlayerPrefs.GetString("SpawnLevel"));
		Assert.Equal("CheckpointSpawn", PlayerPrefs.GetString("SpawnPoint"));
		Assert.False(GameObject.Find("Checkpoint").GetComponent<Collider>().enabled);

		string continued = ContinueFromTheMenu();
		Assert.Contains("scene " + Level, continued);
		Assert.Equal(At("CheckpointSpawn"), Hero);
		Assert.Null(Runner.FindActiveOrNull("Gate"));
	}

	[Fact]
	public void CameraVisualityAndTeleportTriggersFireWhenTheHeroWalksIn()
	{
		StartLevel();
		float farHeight = MainCamera.position.y - Hero.y;
		Assert.True(farHeight > 15f, "camera height " + farHeight);

		// The camera trigger brings the camera close while the hero is inside, and gives it back after.
		Run("tapat CameraTrigger\nwait 4");
		Assert.True(Flat(Hero, At("CameraTrigger")) < 1f);
		Assert.InRange(MainCamera.position.y - Hero.y, 7f, 12f);
		Run("tapat StartPoint\nwait 4");
		Assert.True(MainCamera.position.y - Hero.y > 15f);

		// The visuality trigger shows the ruins and their renderers, once.
		Assert.Null(Runner.FindActiveOrNull("Ruins"));
		Run("tapat VisualityTrigger\nwait 4");
		GameObject ruins = Runner.FindActive("Ruins");
		Assert.True(ruins.GetComponent<Renderer>().enabled);
		Assert.False(GameObject.Find("VisualityTrigger").GetComponent<Collider>().enabled);
		Run("tapat StartPoint\nwait 4");

		// The teleport moves the hero to its target and goes away.
		Run("tapat TeleportTrigger\nwait 4");
		Assert.Equal(GameObject.Find("TeleportTarget").transform.position, Hero);
		Assert.Null(Runner.FindActiveOrNull("TeleportTrigger"));

		// The fixed custom camera puts the camera at its offset from the hero.
		Run("tapat FixedCameraTrigger\nwait 3");
		Assert.True(Flat(Hero, At("FixedCameraTrigger")) < 1f);
		Assert.True((MainCamera.position - (Hero + Host.GameData.FixedCameraOffset)).magnitude < 0.1f, "camera at " + MainCamera.position);
	}

	[Fact]
	public void APushBackOrARetreatLeavesTheHeroOnTheFloorJustOutsideTheTriggerAndATapWalksTheWholeDetour()
	{
		StartLevel();
		// The shop's stall pushes the hero out by the overlap (its radius plus the hero's 0.6), lifted
		// 0.1; he is back on the floor and walks round the rock to the spot tapped.
		Run("tapat " + WorldShop.TriggerName + "\nwait 4");
		Vector3 stall = At(WorldShop.TriggerName);
		Assert.InRange(Flat(Hero, stall), Host.GameData.ShopTriggerRadius + 0.4f, Host.GameData.ShopTriggerRadius + 0.8f);
		Assert.Equal(0f, Hero.y, 2);
		Run("click Back\nwait 1\ntapat BehindRock\nwait 8");
		Assert.True(Flat(Hero, At("BehindRock")) < 0.6f, "hero at " + Hero);

		// The fight's popup, Retreat; from a spot 7 cells from the one behind the rock (a grid of
		// odd length), the detour ends on the cell nearest to it.
		WalkIntoFight();
		Run("wait 1\nclick RetreatButton\nwait 1");
		Assert.Equal(0f, Hero.y, 2);
		Run("tap " + At(CameraManager.Instance.MainCamera.WorldToScreenPoint(new Vector3(7f, 0f, 2.6f))) + "\nwait 5\ntapat BehindRock\nwait 5");
		Assert.True(Flat(Hero, At("BehindRock")) < 0.6f, "hero at " + Hero);
		Assert.Equal(0f, Hero.y, 2);
	}

	[Fact]
	public void TheChestOpensGivesItsGoldInThePopupAndStaysOpenAfterAReload()
	{
		StartLevel();
		int gold = PlayerData.Instance.Stats.Gold;
		Animation chest = GameObject.Find("Chest").GetComponent<Animation>();

		// Walking in plays the opening and its sound; the reward waits for the clip's end.
		string opening = Run("tapat Chest");
		for (int i = 0; i < 200 && !opening.Contains("MasterAudio.PlaySound " + SoundsSettings.Instance.ChestOpenSound); i++)
			opening += Run("frames 1");
		Assert.Contains("MasterAudio.PlaySound " + SoundsSettings.Instance.ChestOpenSound, opening);
		Assert.True(chest.isPlaying && chest["Opening"].enabled);
		Run("wait " + Num(Host.GameData.ChestOpeningLength - 0.2f));
		Assert.DoesNotContain("You found", Run("screen"));
		string popup = Run("wait 0.3\nscreen");
		Assert.Contains("UnlockedPopup/Header \"You found " + Host.GameData.ChestGold + " gold.\"", popup);
		Assert.Equal(gold + Host.GameData.ChestGold, PlayerData.Instance.Stats.Gold);
		Assert.Equal(gold + Host.GameData.ChestGold, PlayerPrefs.GetInt("Paladin_Player_Gold"));
		Assert.DoesNotContain("You found", Run("click UnlockedPopup/Close\nscreen"));

		// After a continue the chest is open (its last frame), and walking in gives nothing more.
		ContinueFromTheMenu();
		chest = GameObject.Find("Chest").GetComponent<Animation>();
		Assert.InRange(chest["Opening"].time, Host.GameData.ChestOpeningLength - 0.011f, Host.GameData.ChestOpeningLength);
		Assert.False(chest.GetComponent<Collider>().enabled);
		int after = PlayerData.Instance.Stats.Gold;
		string again = Run("tapat Chest\nwait 6\nscreen");
		Assert.DoesNotContain("You found", again);
		Assert.DoesNotContain("MasterAudio.PlaySound " + SoundsSettings.Instance.ChestOpenSound, again);
		Assert.Equal(after, PlayerData.Instance.Stats.Gold);
	}

	[Fact]
	public void TheGuardPatrolsTheStalkerFollowsAndAnnAndCedricFollowTheHero()
	{
		Start(Level);
		Random.seed = 11;
		// A saved game in which Cedric had joined.
		PlayerPrefs.SetInt("CedricIsFollowing", 1);
		Vector3 stalkerStart = At("Stalker");
		var visited = new System.Collections.Generic.HashSet<int>();
		System.Action watchGuard = () =>
		{
			for (int p = 0; p < Host.GameData.GuardPatrol.Length; p++)
				if (Flat(At("Guard"), Host.GameData.GuardPatrol[p]) < 1.2f)
					visited.Add(p);
		};

		Run("wait 3\ntapat NearStalker");
		for (int i = 0; i < 30; i++)
		{
			Run("wait 0.2");
			watchGuard();
		}
		Assert.True(Flat(Hero, At("NearStalker")) < 0.3f, "hero at " + Hero);
		Vector3 stalker = At("Stalker");
		Assert.True(Flat(stalker, stalkerStart) > 1.5f && Flat(stalker, Hero) < 1.5f, "stalker at " + stalker);
		Assert.True(Flat(At("Anna(Clone)"), Hero) < 4f, "Ann at " + At("Anna(Clone)"));
		Assert.True(Flat(At(Host.GameData.CedricPrefabName + "(Clone)"), Hero) < 5f);

		// The guard goes from point to point, waiting a moment at each.
		for (int i = 0; i < 60 && visited.Count < 2; i++)
		{
			Run("wait 0.25");
			watchGuard();
		}
		Assert.True(visited.Count >= 2, "the guard reached " + visited.Count + " of its points");
	}

	[Fact]
	public void TheAnimationTriggerPlaysOnceTheChaserWalksItsPathThenStopsAtTheHeroAndTheSkeletonRisesAndFollows()
	{
		StartLevel();
		// The animation trigger plays its animation and switches itself off, so it plays once.
		Run("tapat AnimationTrigger\nwait 4");
		Assert.True(GameObject.Find("CaveAnimation").GetComponent<Animator>().GetBool("Play"));
		Assert.False(GameObject.Find("AnimationTrigger").GetComponent<Collider>().enabled);

		// The chaser walks its path point by point, then goes for the hero and stops where its
		// sphere meets him (before it would arrive within 1 unit), and stays there.
		Run("tapat ChaserZone");
		int reached = 0;
		for (int i = 0; i < 80 && reached < Host.GameData.ChaserPath.Length; i++)
		{
			Run("wait 0.1");
			if (Flat(At("Chaser"), Host.GameData.ChaserPath[reached]) < 1.1f)
				reached++;
		}
		Assert.Equal(Host.GameData.ChaserPath.Length, reached);
		Run("wait 3");
		Vector3 stop = At("Chaser");
		Assert.InRange(Flat(stop, Hero), 1.05f, 1.45f);

		// The skeleton lies buried until the hero comes near, rises, then follows him.
		Transform skeleton = GameObject.Find("Skeleton").transform;
		Assert.Equal(-2.5f, skeleton.Find("Mesh").localPosition.y);
		Run("tapat NearSkeleton\nwait 6");
		Assert.Equal(0f, skeleton.Find("Mesh").localPosition.y, 3);
		Assert.True(Flat(skeleton.position, Host.GameData.SkeletonPosition) > 1f && Flat(skeleton.position, Hero) < 1.5f, "skeleton at " + skeleton.position);
		Assert.Equal(stop, At("Chaser"));
	}

	[Fact]
	public void TheWorldCameraFollowsTheHeroAndTheFreeCameraPinchesTwistsAndTilts()
	{
		StartLevel();
		Run("tapat WalkSpot\nwait 1");
		// Without the free camera a twist does nothing: the hero walks on.
		Run("twofingers 400 300 560 300 410.7 260 549.3 340");
		Run("wait 3");
		Assert.True(Flat(Hero, At("WalkSpot")) < 0.3f, "hero at " + Hero);
		Vector3 offset = MainCamera.position - Hero;
		Assert.True(Mathf.Abs(offset.x) < 0.1f && offset.z < -10f && offset.y > 15f, "camera offset " + offset);

		// The free camera, switched on in the options (shown checked before it is ever saved, so
		// the player unticks and ticks it).
		Restart();
		Run("wait 2\ncheck FreeCamera false\ncheck FreeCamera true");
		Assert.Equal(1, PlayerPrefs.GetInt("USE_FREE_CAMERA"));
		Restart(Level);
		// A tap walks the hero and the free camera follows (the tap takes the device's pose as its rest).
		Run("wait 3\ntapat WalkSpot\nwait 4");
		Assert.True(Flat(Hero, At("WalkSpot")) < 0.3f, "hero at " + Hero);
		Vector3 anchor = GameMaster.Instance.Player.CameraAnchorPoint.position;
		float distance = (MainCamera.position - anchor).magnitude;
		Assert.Equal(Host.GameData.FreeCameraDistance, distance, 1);

		// Two fingers moving apart take the camera away from the hero.
		Run("twofingers 400 300 560 300 380 300 580 300");
		Run("frames 1");
		float pinched = (MainCamera.position - anchor).magnitude;
		Assert.True(pinched > distance + 1f, "distance " + distance + " -> " + pinched);

		// Two fingers turning about their middle turn the camera about the hero.
		Vector3 before = MainCamera.position - anchor;
		Run("twofingers 400 300 560 300 410.7 260 549.3 340");
		Run("frames 1");
		Vector3 after = MainCamera.position - anchor;
		float turned = Vector3.Angle(new Vector3(before.x, 0f, before.z), new Vector3(after.x, 0f, after.z));
		Assert.InRange(turned, 20f, 40f);

		// A device tilted past its dead zone from the pose a tap took turns the camera too, for as long
		// as it is held so.
		Run("tilt 0.95 0.3 -0.1\nwait 0.5");
		Vector3 tilted = MainCamera.position - anchor;
		Assert.True(Vector3.Angle(after, tilted) > 5f, "camera " + MainCamera.position);
		Run("wait 0.5");
		Assert.True(Vector3.Angle(tilted, MainCamera.position - anchor) > 5f, "camera " + MainCamera.position);
		// A tap with the device laid flat takes that pose as its rest; the camera keeps a real place.
		Run("tilt 0 0 -1\ntapat WalkSpot\nwait 0.5");
		Assert.False(float.IsNaN(MainCamera.position.x), "camera " + MainCamera.position);
	}
}
