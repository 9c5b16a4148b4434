// Helpers for the rule tests: a fresh engine and PlayerPrefs file per test, settings singletons built as
// the scenes held them (inactive, fields set, then woken), private fields set by reflection, and a
// loaded campaign level with its GameMaster, PlayerData and start-data prefab.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public abstract class RuleTest : IDisposable
{
	private readonly string prefsPath;

	protected RuleTest()
	{
		Engine.Reset();
		Host.Statics.Reset();
		prefsPath = Path.Combine(Path.GetTempPath(), "RuleTestPrefs_" + Guid.NewGuid().ToString("N") + ".txt");
		PlayerPrefs.UseFile(prefsPath);
		RuleTestSupport.SeedRandom(1);
	}

	public virtual void Dispose()
	{
		BattleCalculator.onHitMessageType = null;
		Engine.Reset();
		if (File.Exists(prefsPath))
		{
			File.Delete(prefsPath);
		}
	}
}

public static class RuleTestSupport
{
	private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>A scene singleton: its fields are set before its Awake runs, as a scene file would.</summary>
	public static T AddSingleton<T>(params (string field, object value)[] fields) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		foreach (var (field, value) in fields)
		{
			SetField(component, field, value);
		}
		go.SetActive(true);
		return component;
	}

	public static void SetField(object target, string name, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Instance | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
		throw new MissingFieldException(target.GetType().Name, name);
	}

	public static object GetField(object target, string name)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Instance | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				return f.GetValue(target);
			}
		}
		throw new MissingFieldException(target.GetType().Name, name);
	}

	public static void SeedRandom(int seed)
	{
		UnityEngine.Random.seed = seed;
	}

	/// <summary>
	/// LevelUpSettings with an XP table and stat points per level; the skill trees are empty, as Unity
	/// serializes a [Serializable] field that the inspector left alone.
	/// </summary>
	public static LevelUpSettings AddLevelUpSettings(int[] xpPerLevel, int statPointsPerLevel)
	{
		var settings = AddSingleton<LevelUpSettings>(
			("xpPerLevel", new System.Collections.Generic.List<int>(xpPerLevel)),
			("bonusStatPointsPerLevel", statPointsPerLevel));
		foreach (string tree in new[] { "paladinSkillTree", "necromancerSkilltree", "elfSkilltree" })
		{
			FieldInfo f = typeof(LevelUpSettings).GetField(tree, Instance);
			object skills = Activator.CreateInstance(f.FieldType, true);
			foreach (FieldInfo list in f.FieldType.GetFields(Instance))
			{
				if (list.FieldType.IsArray)
				{
					list.SetValue(skills, Array.CreateInstance(list.FieldType.GetElementType(), 0));
				}
			}
			f.SetValue(settings, skills);
		}
		return settings;
	}

	/// <summary>
	/// Loads an empty scene of that name, then puts GameMaster and PlayerData on one object (as the
	/// preloader keeps them) and registers the level's start-data prefab, holding a HeroSetupForLevel
	/// for the given hero (none when hero is null).
	/// </summary>
	public static GameMaster StartLevel(AllScenes scene, PlayerCharacterType? hero)
	{
		Engine.RegisterScene(scene.ToString(), () => { });
		Application.LoadLevel(scene.ToString());
		var go = new GameObject("GameMaster");
		GameMaster master = go.AddComponent<GameMaster>();
		go.AddComponent<PlayerData>();
		Engine.RegisterPrefab("StartData/Level_" + master.LoadedGameLevel.ToString("00"), () =>
		{
			var setup = new GameObject("LevelSetup");
			if (hero.HasValue)
			{
				SetField(setup.AddComponent<HeroSetupForLevel>(), "heroType", hero.Value);
			}
			return setup;
		});
		return master;
	}
}
