// The start: loads MainUI, then reads player commands from a file or stdin, one a line (see README).
using System;
using System.IO;

namespace StandIn.Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var player = new Player();
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (line == "quit" || line == "exit") break;
				Console.WriteLine("> " + line);
				player.Do(line);
			}
			return 0;
		}
	}
}
