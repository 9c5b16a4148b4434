// Stand-in for the engine's player loop (engine not rebuilt): scenes, prefabs, frames, lifecycle, Destroy, for the host.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every step advances time by this fixed amount (scaled by timeScale), whatever real time
		/// passed; Unity's frame time follows the real clock.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		struct PendingDestroy
		{
			internal Object target;
			internal double due;
		}

		internal static int assetDepth;
		internal static int deferDepth;
		internal static int frame;
		internal static bool inFrame;
		internal static bool inEndOfFrame;
		internal static double time;
		internal static double unscaledTime;
		internal static double levelLoadTime;
		internal static float timeScale = 1f;
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";
		internal static bool loading;
		internal static int pendingLevel = -1;

		internal static readonly List<GameObject> liveObjects = new List<GameObject>();
		internal static readonly List<Component> liveComponents = new List<Component>();
		internal static readonly List<Object> otherObjects = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<GameObject> assetObjects = new List<GameObject>();
		static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		internal static readonly List<string> sceneNames = new List<string>();
		static readonly List<System.Action> sceneBuilders = new List<System.Action>();
		// Build indices of scenes that start a build besides index 0 (the Android build's gate).
		static readonly HashSet<int> buildStarts = new HashSet<int>();
		static readonly Dictionary<string, System.Func<Object>> prefabBuilders = new Dictionary<string, System.Func<Object>>(System.StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(System.StringComparer.OrdinalIgnoreCase);

		public static string ResourcesFolder { get; set; }

		public static int FrameCount
		{
			get { return frame; }
		}

		public static bool QuitRequested { get; internal set; }

		public static IEnumerable<GameObject> AllGameObjects
		{
			get { return liveObjects.FindAll(g => !g.destroyed); }
		}

		public static bool IsAsset(Object o)
		{
			return !ReferenceEquals(o, null) && o.isAsset;
		}

		public static void Reset()
		{
			if (inFrame)
			{
				throw new System.InvalidOperationException("Engine.Reset inside a frame");
			}
			foreach (GameObject go in liveObjects)
			{
				MarkDestroyed(go);
			}
			foreach (GameObject go in assetObjects)
			{
				MarkDestroyed(go);
			}
			foreach (Object o in otherObjects)
			{
				o.destroyed = true;
			}
			foreach (Object o in resources.Values)
			{
				if (!ReferenceEquals(o, null))
				{
					o.destroyed = true;
				}
			}
			liveObjects.Clear();
			liveComponents.Clear();
			assetObjects.Clear();
			otherObjects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			pendingOps.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			buildStarts.Clear();
			prefabBuilders.Clear();
			resources.Clear();
			Input.ResetAll();
			assetDepth = 0;
			deferDepth = 0;
			frame = 0;
			inEndOfFrame = false;
			time = 0;
			unscaledTime = 0;
			levelLoadTime = 0;
			timeScale = 1f;
			loadedLevel = -1;
			loadedLevelName = "";
			loading = false;
			pendingLevel = -1;
			QuitRequested = false;
			EngineSideState.Reset();
			global::FingerGestures.ResetFingers();
			global::MasterAudio.ClearLog();
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
		}

		/// <summary>startsABuild: the scene is the first of a build (as index 0 is), so a start there gets no OnLevelWasLoaded.</summary>
		public static void RegisterScene(string name, System.Action build, bool startsABuild = false)
		{
			if (startsABuild)
			{
				buildStarts.Add(sceneNames.Count);
			}
			sceneNames.Add(name);
			sceneBuilders.Add(build);
		}

		public static void RegisterPrefab(string path, System.Func<Object> build)
		{
			prefabBuilders[path] = build;
			resources.Remove(path);
		}

		public static void RegisterResource(string path, Object asset)
		{
			if (!ReferenceEquals(asset, null))
			{
				asset.isAsset = true;
			}
			resources[path] = asset;
		}

		internal static Object LoadResource(string path)
		{
			Object found;
			if (resources.TryGetValue(path, out found))
			{
				return found;
			}
			System.Func<Object> build;
			if (prefabBuilders.TryGetValue(path, out build))
			{
				assetDepth++;
				try
				{
					found = build();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					return null;
				}
				finally
				{
					assetDepth--;
				}
				if (!ReferenceEquals(found, null))
				{
					found.isAsset = true;
				}
				resources[path] = found;
				return found;
			}
			if (ResourcesFolder != null)
			{
				// Only a .txt file is found here; Unity's Resources.Load also finds text assets
				// saved with other extensions, such as .bytes, .json or .xml.
				string file = Path.Combine(ResourcesFolder, path + ".txt");
				if (File.Exists(file))
				{
					TextAsset text = new TextAsset(File.ReadAllBytes(file));
					text.name = Path.GetFileName(path);
					text.isAsset = true;
					resources[path] = text;
					return text;
				}
			}
			return null;
		}

		// --- registration and lifecycle ---

		internal static void RegisterGameObject(GameObject go)
		{
			(go.isAsset ? assetObjects : liveObjects).Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			if (!c.isAsset)
			{
				liveComponents.Add(c);
			}
		}

		// Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity (unless deferred).
		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.isAsset || deferDepth > 0 || c.go == null)
			{
				return;
			}
			if (!c.go.activeInHierarchy)
			{
				if (c.enableSent)
				{
					c.enableSent = false;
					Messages.Send(c, "OnDisable", null);
				}
				StopCoroutinesOf(c);
				return;
			}
			if (!c.awoken)
			{
				c.awoken = true;
				Messages.Send(c, "Awake", null);
				if (c.destroyed || !c.go.activeInHierarchy)
				{
					return;
				}
			}
			bool wanted = c.IsEnabledSelf;
			if (wanted && !c.enableSent)
			{
				c.enableSent = true;
				Messages.Send(c, "OnEnable", null);
			}
			else if (!wanted && c.enableSent)
			{
				c.enableSent = false;
				Messages.Send(c, "OnDisable", null);
			}
		}

		static void StopCoroutinesOf(Component c)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)c)
				{
					co.Stop();
				}
			}
		}

		internal static void RefreshHierarchy(GameObject root)
		{
			if (deferDepth > 0 || root.isAsset)
			{
				return;
			}
			foreach (GameObject go in Hierarchy(root))
			{
				foreach (Component c in go.components.ToArray())
				{
					Refresh(c);
				}
			}
		}

		internal static void RefreshAll()
		{
			foreach (Component c in liveComponents.ToArray())
			{
				Refresh(c);
			}
		}

		internal static List<GameObject> Hierarchy(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddHierarchy(root, list);
			return list;
		}

		static void AddHierarchy(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children)
			{
				AddHierarchy(child.go, list);
			}
		}

		// --- destruction ---

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj.isAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ").");
				return;
			}
			pendingDestroys.Add(new PendingDestroy { target = obj, due = time + delay });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj.isAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ").");
				return;
			}
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else if (comp != null)
			{
				DestroyComponent(comp);
			}
			else
			{
				obj.destroyed = true;
				otherObjects.Remove(obj);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the GameObject instead.");
				return;
			}
			if (!c.isAsset)
			{
				if (c.enableSent)
				{
					c.enableSent = false;
					Messages.Send(c, "OnDisable", null);
				}
				if (c.awoken && !c.destroyed)
				{
					Messages.Send(c, "OnDestroy", null);
				}
			}
			c.destroyed = true;
			if (c.go != null)
			{
				c.go.components.Remove(c);
			}
			liveComponents.Remove(c);
			StopCoroutinesOf(c);
		}

		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> all = Hierarchy(root);
			if (!root.isAsset)
			{
				foreach (GameObject go in all)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c.enableSent)
						{
							c.enableSent = false;
							Messages.Send(c, "OnDisable", null);
						}
					}
				}
				foreach (GameObject go in all)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c.awoken && !c.destroyed)
						{
							Messages.Send(c, "OnDestroy", null);
						}
					}
				}
			}
			if (root.destroyed)
			{
				return;
			}
			root.transform.Detach();
			all = Hierarchy(root);
			foreach (GameObject go in all)
			{
				MarkDestroyed(go);
			}
			liveObjects.RemoveAll(g => g.destroyed);
			assetObjects.RemoveAll(g => g.destroyed);
			liveComponents.RemoveAll(c => c.destroyed);
			foreach (Coroutine co in coroutines)
			{
				if (co.owner.destroyed)
				{
					co.Stop();
				}
			}
		}

		static void ProcessDestroys()
		{
			List<PendingDestroy> due = pendingDestroys.FindAll(p => time + 1e-6 >= p.due);
			pendingDestroys.RemoveAll(p => time + 1e-6 >= p.due);
			foreach (PendingDestroy p in due)
			{
				DestroyNow(p.target);
			}
		}

		// --- scenes ---

		internal static void RequestLoad(int index, AsyncOperation op)
		{
			if (index < 0 || index >= sceneNames.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (inFrame || loading || op != null)
			{
				pendingLevel = index;
				if (op != null)
				{
					pendingOps.Add(op);
				}
				return;
			}
			LoadNow(index);
		}

		static void LoadNow(int index)
		{
			loading = true;
			try
			{
				foreach (GameObject go in liveObjects.ToArray())
				{
					if (!go.destroyed && go.transform.parent == null && !KeptOnLoad(go))
					{
						DestroyGameObject(go);
					}
				}
				bool startup = loadedLevel < 0 && (index == 0 || buildStarts.Contains(index));
				loadedLevel = index;
				loadedLevelName = sceneNames[index];
				levelLoadTime = time;
				deferDepth++;
				try
				{
					sceneBuilders[index]();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
				finally
				{
					deferDepth--;
				}
				RefreshAll();
				// The player's start (the first scene of a build, loaded first) gets no OnLevelWasLoaded, as in Unity.
				foreach (Component c in startup ? new Component[0] : liveComponents.ToArray())
				{
					if (!c.destroyed && c.go.activeInHierarchy)
					{
						Messages.Send(c, "OnLevelWasLoaded", index);
					}
				}
			}
			finally
			{
				loading = false;
			}
			foreach (AsyncOperation op in pendingOps)
			{
				op.done = true;
			}
			pendingOps.Clear();
		}

		static bool KeptOnLoad(GameObject root)
		{
			foreach (GameObject go in Hierarchy(root))
			{
				if (go.keepOnLoad)
				{
					return true;
				}
			}
			return false;
		}

		// --- the frame loop ---

		public static void Step()
		{
			if (inFrame)
			{
				throw new System.InvalidOperationException("Engine.Step called inside a frame");
			}
			inFrame = true;
			frame++;
			time += FrameTime * timeScale;
			unscaledTime += FrameTime;
			Input.BeginFrame();
			try
			{
				foreach (Component c in liveComponents.ToArray())
				{
					if (!c.destroyed && c.enableSent && !c.started)
					{
						c.started = true;
						Messages.Send(c, "Start", null);
					}
				}
				// FixedUpdate runs exactly once per step here; Unity runs it zero or more times
				// per frame at its own fixed timestep.
				SendToRunning("FixedUpdate");
				SendToRunning("Update");
				RunCoroutines(false);
				try
				{
					// Physics.UpdateTriggers runs here, after Update and the coroutines; in Unity,
					// trigger callbacks come in the physics step after FixedUpdate, before Update.
					Physics.UpdateTriggers();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
				SendToRunning("LateUpdate");
				inEndOfFrame = true;
				RunCoroutines(true);
				inEndOfFrame = false;
				ProcessDestroys();
				if (pendingLevel >= 0)
				{
					int level = pendingLevel;
					pendingLevel = -1;
					LoadNow(level);
				}
			}
			finally
			{
				Input.EndFrame();
				inEndOfFrame = false;
				inFrame = false;
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)System.Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		static void SendToRunning(string message)
		{
			foreach (Component c in liveComponents.ToArray())
			{
				if (!c.destroyed && c.enableSent && c.started)
				{
					Messages.Send(c, message, null);
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.IsReady(endOfFrame))
				{
					co.Resume();
				}
			}
			coroutines.RemoveAll(co => co.done);
		}
	}
}
