// The player's typed commands: the user's input to the running game, one command a line.
using System;
using System.Globalization;
using StandIn;

public static partial class Commands
{
	public static string Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				Driver.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return "waited " + arg + " s";
			case "scene":
				return Driver.CurrentScene;
			default:
				return "unknown command: " + words[0];
		}
	}
}
