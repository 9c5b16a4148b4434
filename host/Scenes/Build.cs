// Small helpers the scene and prefab builders share: objects, components with inspector values, and
// the NGUI widgets a scene file would hold.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Build
	{
		/// <summary>Layer of the NGUI interface (drawn and hit only by the UI cameras).</summary>
		public const int UILayer = 5;
		public const int FloorLayer = 13;
		public const int PlayerLayer = 16;
		public const int UnitsLayer = 10;

		public static GameObject Go(string name, GameObject parent = null)
		{
			var go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
				go.transform.localPosition = Vector3.zero;
				go.layer = parent.layer;
			}
			return go;
		}

		public static GameObject Go(string name, GameObject parent, Vector3 localPosition)
		{
			GameObject go = Go(name, parent);
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>Adds a component and sets its inspector fields: Add&lt;T&gt;(go, ("field", value), ...).</summary>
		public static T Add<T>(GameObject go, params (string name, object value)[] fields) where T : Component
		{
			T c = go.AddComponent<T>();
			foreach (var (name, value) in fields)
				Fields.Set(c, name, value);
			return c;
		}

		/// <summary>Sets inspector fields on an existing object.</summary>
		public static T Set<T>(T target, params (string name, object value)[] fields)
		{
			foreach (var (name, value) in fields)
				Fields.Set(target, name, value);
			return target;
		}

		#region NGUI

		/// <summary>
		/// An NGUI 2.x root: "UI Root" / "Camera" (an orthographic Camera with a UICamera, drawing the UI
		/// layer) / "Anchor" / "Panel" (a UIPanel). Widgets go under the returned panel; one world unit
		/// is half the screen height, (0,0) its centre. The UI camera of the highest depth gets events first.
		/// </summary>
		public static GameObject UIRoot(string name, out Camera camera, Vector3 rootPosition, float depth = 1f)
		{
			GameObject root = Go(name);
			root.layer = UILayer;
			root.transform.position = rootPosition;
			GameObject camGo = Go("Camera", root, new Vector3(0f, 0f, -5f));
			camera = Add<Camera>(camGo);
			camera.orthographic = true;
			camera.orthographicSize = 1f;
			camera.nearClipPlane = 0.3f;
			camera.farClipPlane = 20f;
			camera.depth = depth;
			camera.cullingMask = 1 << UILayer;
			Add<UICamera>(camGo);
			GameObject anchor = Go("Anchor", camGo, new Vector3(0f, 0f, 5f));
			GameObject panel = Go("Panel", anchor);
			Add<UIPanel>(panel);
			return panel;
		}

		public static UILabel Label(GameObject parent, string name, string text, Vector2 at)
		{
			GameObject go = Go(name, parent, new Vector3(at.x, at.y, 0f));
			UILabel label = Add<UILabel>(go);
			label.text = text ?? "";
			return label;
		}

		/// <summary>A label whose text the game's LanguageManager gives (ReadLocalizedText with that key).</summary>
		public static UILabel LocalizedLabel(GameObject parent, string name, string key, Vector2 at)
		{
			UILabel label = Label(parent, name, "", at);
			Localize(label, key);
			return label;
		}

		/// <summary>Gives a label its text key as the scene did: the game's ReadLocalizedText writes LanguageManager's text into it.</summary>
		public static void Localize(UILabel label, string key)
		{
			Add<ReadLocalizedText>(label.gameObject, ("key", key));
		}

		public static UISprite Sprite(GameObject parent, string name, string spriteName, Vector2 at)
		{
			GameObject go = Go(name, parent, new Vector3(at.x, at.y, 0f));
			UISprite sprite = Add<UISprite>(go);
			sprite.spriteName = spriteName ?? "";
			return sprite;
		}

		/// <summary>A collider the UI camera can hit: width and height in the panel's units.</summary>
		public static BoxCollider Hitbox(GameObject go, float width, float height)
		{
			BoxCollider box = Add<BoxCollider>(go);
			box.size = new Vector3(width, height, 0.1f);
			return box;
		}

		/// <summary>
		/// An NGUI button: a collider and a UIButtonMessage sending functionName to target on click,
		/// with a "Background" sprite and, when a caption key is given, a localized "Label".
		/// </summary>
		public static GameObject Button(GameObject parent, string name, Vector2 at, GameObject target, string functionName, string captionKey = null, string spriteName = "Button")
		{
			GameObject go = Go(name, parent, new Vector3(at.x, at.y, 0f));
			Hitbox(go, 0.5f, 0.12f);
			Add<UIButtonMessage>(go, ("target", target), ("functionName", functionName));
			Sprite(go, "Background", spriteName, Vector2.zero);
			if (captionKey != null)
				LocalizedLabel(go, "Label", captionKey, Vector2.zero);
			return go;
		}

		/// <summary>An NGUI slider notifying receiver.functionName(float) when its value changes.</summary>
		public static UISlider Slider(GameObject parent, string name, Vector2 at, GameObject receiver, string functionName)
		{
			GameObject go = Go(name, parent, new Vector3(at.x, at.y, 0f));
			Hitbox(go, 0.6f, 0.08f);
			Sprite(go, "Background", "Slider_Background", Vector2.zero);
			Sprite(go, "Foreground", "Slider_Foreground", Vector2.zero);
			Sprite(go, "Thumb", "Slider_Thumb", Vector2.zero);
			UISlider slider = Add<UISlider>(go, ("eventReceiver", receiver), ("functionName", functionName));
			return slider;
		}

		/// <summary>An NGUI checkbox notifying receiver.functionName(bool) when it changes.</summary>
		public static UICheckbox Checkbox(GameObject parent, string name, Vector2 at, GameObject receiver, string functionName)
		{
			GameObject go = Go(name, parent, new Vector3(at.x, at.y, 0f));
			Hitbox(go, 0.1f, 0.1f);
			Sprite(go, "Background", "Checkbox_Background", Vector2.zero);
			UISprite mark = Sprite(go, "Checkmark", "Checkbox_Checkmark", Vector2.zero);
			UICheckbox box = Add<UICheckbox>(go, ("eventReceiver", receiver), ("functionName", functionName));
			Fields.TrySet(box, "checkSprite", mark);
			return box;
		}

		#endregion

		/// <summary>A type of the game (src/) by name, or null while it does not exist.</summary>
		public static System.Type GameType(string name)
		{
			return typeof(GameMaster).Assembly.GetType(name);
		}
	}
}
