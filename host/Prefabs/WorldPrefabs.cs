// The world map's prefabs: the main camera QualityCameraSettings spawns from Resources "Cameras/<name>"
// (the world and fight cameras on it, with the drag and pinch recognizers and the free camera's twist),
// registered when a campaign level is first built after a setup.
using UnityEngine;

namespace Host
{
	public static class WorldPrefabs
	{
		/// <summary>The camera prefab's name, for every quality level (Resources "Cameras/Main Camera").</summary>
		public const string MainCameraName = "Main Camera";
		public const string CamerasFolder = "Cameras/";

		/// <summary>Registers the world's prefabs unless this setup already has them.</summary>
		public static void RegisterAll()
		{
			if (!Prefabs.Registered.Contains(CamerasFolder + MainCameraName))
				Prefabs.Register(CamerasFolder + MainCameraName, MainCamera);
		}

		/// <summary>
		/// The main camera: tagged MainCamera, seeing everything but the UI, with WorldCamera (on
		/// the world map), FightCamera (in a battle) and the gestures CameraManager and the two
		/// cameras listen to. It starts where the world camera's follow puts it above the start point.
		/// </summary>
		static GameObject MainCamera()
		{
			GameObject go = Build.Go(MainCameraName);
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0f, GameData.WorldCameraHeight + 1f, -GameData.WorldCameraDistance);
			go.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 1f, 0f) - go.transform.position);
			Camera camera = Build.Add<Camera>(go);
			camera.fieldOfView = GameData.MainCameraFieldOfView;
			camera.nearClipPlane = 0.3f;
			camera.farClipPlane = 200f;
			camera.cullingMask = ~(1 << Build.UILayer);
			Build.Add<WorldCamera>(go);
			// The fight camera wakes when CameraManager switches to a battle (its OnEnable needs the arena).
			Build.Add<FightCamera>(go).enabled = false;
			Build.Add<DragRecognizer>(go);
			Build.Add<PinchRecognizer>(go);
			// The twist turns the free camera only: its recognizer sits on a free-camera node that
			// switches itself off on Awake unless the free camera is on in the options.
			GameObject twist = Build.Go("FreeCameraTwist", go);
			WorldMap.FreeCameraOnly(twist);
			Build.Add<TwistRecognizer>(twist).EventMessageTarget = go;
			return go;
		}
	}
}
