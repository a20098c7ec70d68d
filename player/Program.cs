// The host's part (what the Unity player does for the scripts): registers the scenes and prefabs,
// loads the first scene (or the one the first argument names) and runs the frame loop, reading the user's typed commands from standard input.
using System;
using System.Globalization;
using StandIn;

public static class Program
{
	public static void Main(string[] args)
	{
		// The scripts parse their tables' numbers with the current culture, as the phone's player does.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.RegisterAll();
		Driver.LoadScene(args.Length > 0 ? args[0] : Scenes.First);
		Driver.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Scenes.WaitForHomeStart();
			Console.WriteLine("> " + line);
			Console.WriteLine(Commands.Execute(line));
		}
		UnityEngine.Application.Quit();
	}
}
