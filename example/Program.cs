using System;
using UnityEngine;

/// <summary>
/// Starts the game on the menu: dotnet run --project example [-- SEED]. Reads one command a line and prints the
/// screen after each; quit, the end of input or the game's own quit ends the run.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		bool running = true;
		Application.quitting += () => running = false;
		Host.Start(args.Length > 0 ? int.Parse(args[0]) : (int?)null);
		Console.Write(Screen.Text());
		string line;
		while (running && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string error = Host.Do(line);
			Console.Write(error != null ? error + "\n" : Screen.Text());
		}
	}
}
