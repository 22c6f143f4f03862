// The start: boots the game, then reads a player's commands from standard input, one a line, until quit or the end.
using System;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			Game.Boot();
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				string output = Game.Execute(line);
				if (!string.IsNullOrEmpty(output))
					Console.WriteLine(output);
			}
		}
	}
}
