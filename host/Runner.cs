// The typed input: one command a line, turned into frames, touches, keys and NGUI clicks.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Runs the host's commands (see README.md, "Commands"). Every command is echoed as "> command";
	/// what the game logs follows. Output goes to Console.Out as it is at the time of each call, so a
	/// test that redirects Console.Out sees it.
	///
	/// In a test: <c>HostSetup.Start(prefsFile)</c> (engine reset, fresh statics, scenes and prefabs
	/// registered, the preloader loaded), then <c>new Runner().RunScript("wait 2\nscreen")</c>.
	/// </summary>
	public class Runner
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>True once `quit` ran or the game called Application.Quit.</summary>
		public bool Finished { get; private set; }

		static TextWriter Out { get { return System.Console.Out; } }

		/// <summary>Runs every line of a script (text with one command a line). Stops at `quit`.</summary>
		public void RunScript(string script)
		{
			RunReader(new StringReader(script ?? ""));
		}

		/// <summary>
		/// Runs a script and returns everything printed meanwhile (the echoes, the game's log lines,
		/// `screen`'s output); Console.Out is restored afterwards.
		/// </summary>
		public string RunCaptured(string script)
		{
			TextWriter before = System.Console.Out;
			var captured = new StringWriter();
			System.Console.SetOut(captured);
			try
			{
				RunScript(script);
			}
			finally
			{
				System.Console.SetOut(before);
			}
			return captured.ToString();
		}

		/// <summary>Runs the commands read from a reader (a script file or standard input) until `quit` or its end.</summary>
		public void RunReader(TextReader reader)
		{
			string line;
			while (!Finished && (line = reader.ReadLine()) != null)
				Run(line);
		}

		/// <summary>
		/// Runs one command line. Returns false when the runner is finished (`quit`, or the game quit).
		/// Blank lines and lines starting with '#' are skipped.
		/// </summary>
		public bool Run(string line)
		{
			if (Finished)
				return false;
			string trimmed = (line ?? "").Trim();
			if (trimmed.Length == 0 || trimmed.StartsWith("#"))
				return true;
			Out.WriteLine("> " + trimmed);
			string[] words = trimmed.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
			string command = words[0].ToLowerInvariant();
			string[] args = words.Skip(1).ToArray();
			try
			{
				Execute(command, args);
			}
			catch (CommandError e)
			{
				Out.WriteLine("Error: " + e.Message);
			}
			catch (System.FormatException e)
			{
				Out.WriteLine("Error: " + command + ": " + e.Message);
			}
			catch (System.Exception e)
			{
				// The engine logs what the game throws inside a frame; anything reaching here is the
				// command's own failure (e.g. a throwing click receiver outside a frame).
				Out.WriteLine("Error: " + command + ": " + e.GetType().Name + ": " + e.Message);
			}
			if (!Finished && Engine.QuitRequested)
			{
				Out.WriteLine("(the game called Application.Quit)");
				Finished = true;
			}
			return !Finished;
		}

		void Execute(string command, string[] args)
		{
			switch (command)
			{
				case "wait":
					Need(args, 1, "wait S");
					Engine.Run(Float(args[0]));
					break;
				case "frames":
					Need(args, 1, "frames N");
					int n = int.Parse(args[0], Inv);
					for (int i = 0; i < n; i++)
						Engine.Step();
					break;
				case "click":
					Need(args, 1, "click NAME");
					Click(FindActive(Rest(args, 0)));
					break;
				case "slide":
					Need(args, 2, "slide NAME V");
					Slide(FindActive(Rest(args, 0, 1)), Float(args[args.Length - 1]));
					break;
				case "check":
					Need(args, 2, "check NAME true|false");
					Check(FindActive(Rest(args, 0, 1)), bool.Parse(args[args.Length - 1]));
					break;
				case "tap":
					Need(args, 2, "tap X Y");
					Tap(new Vector2(Float(args[0]), Float(args[1])));
					break;
				case "tapat":
					Need(args, 1, "tapat NAME");
					Vector3 p = ScreenPointOf(FindActive(Rest(args, 0)));
					Out.WriteLine("(tap at " + p.x.ToString("0.#", Inv) + " " + p.y.ToString("0.#", Inv) + ")");
					Tap(new Vector2(p.x, p.y));
					break;
				case "draw":
					if (args.Length < 4 || args.Length % 2 != 0)
						throw new CommandError("usage: draw X1 Y1 X2 Y2 ...");
					var points = new List<Vector2>();
					for (int i = 0; i < args.Length; i += 2)
						points.Add(new Vector2(Float(args[i]), Float(args[i + 1])));
					Draw(points);
					break;
				case "twofingers":
					Need(args, 8, "twofingers AX AY BX BY AX2 AY2 BX2 BY2");
					float[] f = args.Take(8).Select(Float).ToArray();
					TwoFingers(new Vector2(f[0], f[1]), new Vector2(f[2], f[3]), new Vector2(f[4], f[5]), new Vector2(f[6], f[7]));
					break;
				case "tilt":
					Need(args, 3, "tilt X Y Z");
					Input.SetAcceleration(new Vector3(Float(args[0]), Float(args[1]), Float(args[2])));
					break;
				case "key":
					Need(args, 1, "key KEY");
					KeyCode key;
					if (!System.Enum.TryParse(args[0], true, out key))
						throw new CommandError("no KeyCode named " + args[0]);
					Input.PressKey(key);
					Engine.Step();
					break;
				case "screen":
					PrintScreen();
					break;
				case "where":
					Need(args, 1, "where NAME");
					Where(Rest(args, 0));
					break;
				case "quit":
					Finished = true;
					break;
				default:
					throw new CommandError("unknown command " + command + " (wait, frames, click, slide, check, tap, tapat, draw, twofingers, tilt, key, screen, where, quit)");
			}
		}

		#region commands

		/// <summary>An NGUI click on the object (OnPress(true), OnPress(false), OnClick), then one frame.</summary>
		public static void Click(GameObject go)
		{
			UICamera.SimulateClick(go);
			Engine.Step();
		}

		public static void Slide(GameObject go, float value)
		{
			UISlider slider = go.GetComponent<UISlider>();
			if (slider == null)
				throw new CommandError(PathOf(go) + " has no UISlider");
			slider.sliderValue = value;
			Engine.Step();
		}

		public static void Check(GameObject go, bool value)
		{
			UICheckbox box = go.GetComponent<UICheckbox>();
			if (box == null)
				throw new CommandError(PathOf(go) + " has no UICheckbox");
			box.isChecked = value;
			Engine.Step();
		}

		/// <summary>One finger down on a frame and up on the next (the mouse button too).</summary>
		public static void Tap(Vector2 at)
		{
			Input.SetTouches(new Touch(0, at, TouchPhase.Began));
			Input.SetMouse(new Vector3(at.x, at.y, 0f), true);
			Engine.Step();
			Input.SetTouches(new Touch(0, at, TouchPhase.Ended));
			Input.SetMouse(new Vector3(at.x, at.y, 0f), false);
			Engine.Step();
		}

		/// <summary>One finger: down at the first point, moved through the rest a point a frame, up at the last.</summary>
		public static void Draw(IList<Vector2> points)
		{
			Vector2 last = points[0];
			for (int i = 0; i < points.Count; i++)
			{
				TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
				var touch = new Touch(0, points[i], phase);
				touch.deltaPosition = points[i] - last;
				Input.SetTouches(touch);
				Input.SetMouse(new Vector3(points[i].x, points[i].y, 0f), true);
				Engine.Step();
				last = points[i];
			}
			var up = new Touch(0, last, TouchPhase.Ended);
			up.deltaPosition = Vector2.zero;
			Input.SetTouches(up);
			Input.SetMouse(new Vector3(last.x, last.y, 0f), false);
			Engine.Step();
		}

		/// <summary>Two fingers down at a0 and b0, moved to a1 and b1 over ten frames, then lifted.</summary>
		public static void TwoFingers(Vector2 a0, Vector2 b0, Vector2 a1, Vector2 b1)
		{
			const int steps = 10;
			for (int i = 0; i <= steps; i++)
			{
				float t = (float)i / steps;
				TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
				Input.SetTouches(new Touch(0, Vector2.Lerp(a0, a1, t), phase), new Touch(1, Vector2.Lerp(b0, b1, t), phase));
				Engine.Step();
			}
			Input.SetTouches(new Touch(0, a1, TouchPhase.Ended), new Touch(1, b1, TouchPhase.Ended));
			Engine.Step();
		}

		/// <summary>
		/// Where the object is on screen: through the UI camera for a widget under a UICamera, else
		/// through Camera.main.
		/// </summary>
		public static Vector3 ScreenPointOf(GameObject go)
		{
			Camera cam = null;
			for (Transform t = go.transform; t != null && cam == null; t = t.parent)
			{
				if (t.GetComponent<UICamera>() != null)
					cam = t.GetComponent<Camera>();
			}
			if (cam == null)
				cam = Camera.main;
			if (cam == null)
				throw new CommandError("no camera sees " + PathOf(go));
			return cam.WorldToScreenPoint(go.transform.position);
		}

		/// <summary>Prints the scene, GameMaster's state, and every active label, sprite, slider, checkbox and GUIText with its path.</summary>
		public static void PrintScreen()
		{
			TextWriter o = Out;
			o.WriteLine("scene " + Application.loadedLevelName);
			GameMaster gm = GameMaster.Instance;
			o.WriteLine("state " + (gm != null ? gm.GetGameState().ToString() : "-"));
			foreach (GameObject go in Engine.AllGameObjects.ToList())
			{
				if (go == null || !go.activeInHierarchy)
					continue;
				foreach (UILabel label in go.GetComponents<UILabel>())
				{
					if (label.enabled)
						o.WriteLine("label " + PathOf(go) + " \"" + Escape(label.text) + "\"");
				}
				foreach (UISprite sprite in go.GetComponents<UISprite>())
				{
					if (sprite.enabled)
						o.WriteLine("sprite " + PathOf(go) + " " + sprite.spriteName);
				}
				foreach (UISlider slider in go.GetComponents<UISlider>())
					o.WriteLine("slider " + PathOf(go) + " " + Num(slider.sliderValue));
				foreach (UICheckbox box in go.GetComponents<UICheckbox>())
					o.WriteLine("checkbox " + PathOf(go) + " " + (box.isChecked ? "true" : "false"));
				foreach (GUIText text in go.GetComponents<GUIText>())
				{
					if (text.enabled)
						o.WriteLine("text " + PathOf(go) + " \"" + Escape(text.text) + "\"");
				}
			}
		}

		/// <summary>
		/// Prints each live object named NAME (or whose path ends with a/b/c), active or not: its path,
		/// whether it is active, its world position and, when a camera sees it, its screen point.
		/// </summary>
		public static void Where(string nameOrPath)
		{
			bool isPath = nameOrPath.Contains("/");
			int found = 0;
			foreach (GameObject go in Engine.AllGameObjects.ToList())
			{
				if (go == null)
					continue;
				string path = PathOf(go);
				if (isPath ? !(path == nameOrPath || path.EndsWith("/" + nameOrPath)) : go.name != nameOrPath)
					continue;
				found++;
				Vector3 p = go.transform.position;
				string line = "at " + path + (go.activeInHierarchy ? "" : " (inactive)") + " position "
					+ Num(p.x) + " " + Num(p.y) + " " + Num(p.z);
				if (go.activeInHierarchy)
				{
					try
					{
						Vector3 s = ScreenPointOf(go);
						if (s.z > 0f)
							line += " screen " + Num(s.x) + " " + Num(s.y);
					}
					catch (CommandError)
					{
					}
				}
				Out.WriteLine(line);
			}
			if (found == 0)
				Out.WriteLine("(no object named " + nameOrPath + ")");
		}

		static string Num(float v)
		{
			return v.ToString("0.##", Inv);
		}

		#endregion

		#region finding objects

		/// <summary>
		/// The active object named NAME, or whose path ends with a/b/c (the first found in creation
		/// order). Throws a CommandError naming what was looked for when there is none.
		/// </summary>
		public static GameObject FindActive(string nameOrPath)
		{
			GameObject found = FindActiveOrNull(nameOrPath);
			if (found == null)
				throw new CommandError("no active object named " + nameOrPath);
			return found;
		}

		public static GameObject FindActiveOrNull(string nameOrPath)
		{
			bool isPath = nameOrPath.Contains("/");
			foreach (GameObject go in Engine.AllGameObjects.ToList())
			{
				if (go == null || !go.activeInHierarchy)
					continue;
				if (isPath)
				{
					string path = PathOf(go);
					if (path == nameOrPath || path.EndsWith("/" + nameOrPath))
						return go;
				}
				else if (go.name == nameOrPath)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>The object's path from its root: Root/Child/Grandchild.</summary>
		public static string PathOf(GameObject go)
		{
			var sb = new StringBuilder(go.name);
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				sb.Insert(0, t.gameObject.name + "/");
			return sb.ToString();
		}

		#endregion

		#region parsing

		static float Float(string s)
		{
			return float.Parse(s, NumberStyles.Float, Inv);
		}

		static void Need(string[] args, int count, string usage)
		{
			if (args.Length < count)
				throw new CommandError("usage: " + usage);
		}

		// Object names may hold spaces ("UI Root/Camera"): the name is every word from start up to
		// (not including) the last `dropLast` words.
		static string Rest(string[] args, int start, int dropLast = 0)
		{
			return string.Join(" ", args.Skip(start).Take(args.Length - start - dropLast));
		}

		static string Escape(string s)
		{
			return (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"");
		}

		#endregion
	}

	/// <summary>A command that cannot run (bad arguments, no such object); printed as "Error: ...".</summary>
	public class CommandError : System.Exception
	{
		public CommandError(string message) : base(message)
		{
		}
	}
}
