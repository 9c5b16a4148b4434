// The start: `dotnet run --project host [-- [--scene NAME] [script.txt]]`. Sets the engine up, loads
// the preloader (or the named scene), then runs typed commands from the script or standard input.
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string script = null;
			string scene = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--scene" && i + 1 < args.Length)
				{
					scene = args[++i];
				}
				else if (args[i] == "--help" || args[i] == "-h")
				{
					System.Console.WriteLine("usage: Host [--scene NAME] [script.txt]   (commands from standard input without a script)");
					System.Console.WriteLine("commands: wait S | frames N | click NAME | slide NAME V | check NAME true|false | tap X Y | tapat NAME | draw X1 Y1 X2 Y2 ... | key KEY | screen | quit");
					return 0;
				}
				else
				{
					script = args[i];
				}
			}

			if (scene != null && !Scenes.IsRegistered(scene))
			{
				System.Console.Error.WriteLine("no scene named " + scene);
				return 2;
			}
			if (script != null && !File.Exists(script))
			{
				System.Console.Error.WriteLine("no script file " + script);
				return 2;
			}

			HostSetup.Start(null, scene);

			var runner = new Runner();
			if (script != null)
			{
				using (var reader = new StreamReader(script))
					runner.RunReader(reader);
			}
			else
			{
				runner.RunReader(System.Console.In);
			}
			return 0;
		}
	}
}
