// What the units' special attacks load through Resources: the tap circle of the circle QTEs
// (BouncyCircleQTE, DoubleCircleQTE), the bubble of the bubble QTEs (PopBubblesQTE,
// PopAreaBubblesQTE) and the symbol textures ScrapeSymbolQTE erases; and the SpecialsSettings
// prefab with its inspector values. The connect-points anchors and the scrape texture's widget sit
// in the GUI hub (GameGUIController.ConnectPoints / HelperTexture).
using UnityEngine;

namespace Host
{
	public static class Specials
	{
		public const string TapCirclePath = "Specials/TapCircleQTE";
		public const string BubblePath = "Specials/BubbleQTE";

		/// <summary>The layer PopBubblesQTE's ray hits (1 &lt;&lt; 15).</summary>
		public const int BubbleLayer = 15;

		/// <summary>
		/// Registers the specials' resources. Engine.Reset (HostSetup.Setup) clears them, and a
		/// prefab is built on its first Resources.Load, so this runs with each arena
		/// (BattleSetup.BuildArena), before any special can start.
		/// </summary>
		public static void RegisterAll()
		{
			Engine.RegisterPrefab(TapCirclePath, () => Complete(TapCircle()));
			Engine.RegisterPrefab(BubblePath, () => Complete(Bubble()));
			foreach (string name in GameData.ScrapeSymbols)
				Engine.RegisterResource("Specials/" + name, ScrapeSymbol(name));
		}

		/// <summary>The unit types with a special attack (an IEntitySpecialAttack of their own).</summary>
		public static readonly BoardEntityType[] WithSpecial =
		{
			BoardEntityType.Pesant, BoardEntityType.Crossbowman, BoardEntityType.Templar,
			BoardEntityType.Undead, BoardEntityType.Ghost, BoardEntityType.DeathAngel,
			BoardEntityType.ElfCrossbowman, BoardEntityType.ElfAssassin, BoardEntityType.Troll,
		};

		static GameObject Complete(GameObject root)
		{
			Blank.Complete(root);
			return root;
		}

		/// <summary>The circle the player taps: its scale is what the QTE reads.</summary>
		static GameObject TapCircle()
		{
			GameObject go = Build.Go("TapCircleQTE");
			Build.Go("Circle", go);
			return go;
		}

		/// <summary>A bubble: hit on layer 15 by PopBubblesQTE's ray, reporting when it leaves the view.</summary>
		static GameObject Bubble()
		{
			GameObject go = Build.Go("BubbleQTE");
			go.layer = BubbleLayer;
			SphereCollider sphere = Build.Add<SphereCollider>(go);
			sphere.radius = 0.5f;
			Build.Add<VisibilityReporter>(go);
			Build.Add<RendererVisibility>(go);
			return go;
		}

		/// <summary>
		/// A symbol to scrape off: transparent, with an opaque square in the middle (a quarter of
		/// the side) that ScrapeSymbolQTE counts and the player's strokes erase.
		/// </summary>
		public static Texture2D ScrapeSymbol(string name)
		{
			int size = GameData.ScrapeSymbolSize;
			var texture = new Texture2D(size, size, TextureFormat.ARGB32, false);
			texture.name = name;
			int from = size * 3 / 8;
			int to = size * 5 / 8;
			for (int y = from; y < to; y++)
			{
				for (int x = from; x < to; x++)
					texture.SetPixel(x, y, Color.white);
			}
			texture.Apply();
			return texture;
		}

		/// <summary>SpecialsSettings as the settings prefab held it (the QTEs' tuning, the multipliers at the code's defaults).</summary>
		public static GameObject SpecialsSettingsPrefab()
		{
			GameObject go = Build.Go("SpecialsSettings");
			SpecialsSettings s = Build.Add<SpecialsSettings>(go);
			s.circleQTE = Fields.New<CircleQTESettings>(
				("CenterSize", GameData.CircleCenterSize), ("SizeDelta", GameData.CircleSizeDelta), ("TimeMultiplier", GameData.CircleTimeMultiplier));
			s.doubleCircleQTE = Fields.New<DoubleCircleQTESettings>(
				("CenterSizeOne", GameData.CircleCenterSize), ("CenterSizeTwo", GameData.CircleCenterSize + 1f));
			s.scrapeQTE = Fields.New<ScrapeQTESettings>(("scrapeTemplateNames", GameData.ScrapeSymbols));
			// The dust a fleeing peasant band leaves (RunAwayAction: an effect lasting its particles' duration).
			GameObject dust = Build.Go("PesantRunningAwayParticles");   // a prefab of its own
			Build.Add<ParticleSystem>(dust);
			s.PesantRunningAwayParticles = dust;
			return go;
		}
	}

	/// <summary>
	/// The engine's renderer visibility for the QTE bubble (the stand-in never sends it): the
	/// object becomes visible or invisible as it enters or leaves the main camera's view, and a
	/// visible one becomes invisible when it is destroyed, as Unity sends OnBecameInvisible.
	/// </summary>
	public class RendererVisibility : MonoBehaviour
	{
		bool known;
		bool visible;

		void LateUpdate()
		{
			bool now = InView();
			if (!known)
			{
				known = true;
				visible = now;
				return;
			}
			if (now != visible)
			{
				visible = now;
				gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}

		void OnDisable()
		{
			if (visible)
			{
				visible = false;
				gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}

		bool InView()
		{
			Camera cam = Camera.main;
			if (cam == null)
				return false;
			Vector3 p = cam.WorldToScreenPoint(transform.position);
			return p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
		}
	}
}
