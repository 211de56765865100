using System;

/// <summary>
/// The start: builds the village and reads the player's actions from standard input, one a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int? seed = null;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--seed")
			{
				seed = int.Parse(args[i + 1]);
			}
		}
		Host.Start(seed);
		string line;
		while ((line = Console.ReadLine()) != null && Host.Command(line))
		{
		}
	}
}
