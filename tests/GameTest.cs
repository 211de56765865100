using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game as the host starts it, with its own save folder; what the screen prints is caught.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter screen = new StringWriter();

	protected GameControl gc { get { return GameControl.control; } }

	protected GameTest()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Engine.Output = screen;
	}

	/// <summary>
	/// Starts the host (as `dotnet run --project example -- --seed N` does).
	/// </summary>
	protected void Start(int seed = 1)
	{
		Host.Start(seed);
	}

	/// <summary>
	/// A saved game past the tutorial (set changes it before the save), started again by the host;
	/// returns what its first frame printed.
	/// </summary>
	protected string Saved(Action<GameControl> set = null, int seed = 1)
	{
		Start(seed);
		gc.tutorial = false;
		gc.tutorial2 = false;
		gc.win = false;
		set?.Invoke(gc);
		gc.Save();
		Start(seed);
		return Do("wait 1");
	}

	/// <summary>
	/// Runs the host's command lines and returns what the screen printed meanwhile.
	/// </summary>
	protected string Do(params string[] lines)
	{
		int from = screen.GetStringBuilder().Length;
		foreach (string line in lines)
		{
			Assert.True(Host.Command(line));
		}
		return screen.ToString().Substring(from);
	}

	public void Dispose()
	{
		Engine.Output = Console.Out;
		Directory.Delete(Application.persistentDataPath, true);
	}
}
