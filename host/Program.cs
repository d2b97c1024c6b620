using System;
using UnityEngine;

// The start: plays the Unity player's part. Reads typed commands, one a line, until `quit` or end of input.
public static class Program
{
	public static int Main(string[] args)
	{
		PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
		Host.Start(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null && Host.Execute(line, Console.Out)) { }
		return 0;
	}
}
