using System;

/// <summary>
/// Starts the game as Unity would load its first scene, then reads commands from standard input,
/// one a line, and prints what they show: click PATH, type PATH TEXT, wait SECONDS, pause,
/// resume, answer yes|no, load SCENE, show, quit.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host host = new Host();
		bool prompt = !Console.IsInputRedirected;
		if (prompt) Console.WriteLine("commands: click PATH, type PATH TEXT, wait SECONDS, pause, resume, answer yes|no, load SCENE, show, quit");
		while (!host.Ended)
		{
			if (prompt) Console.Write("> ");
			string line = Console.ReadLine();
			string output = host.Run(line ?? "quit");
			if (output.Length > 0) Console.WriteLine(output);
		}
	}
}
