using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh PlayerPrefs file and a fresh world, and drives the game as the host does.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Errors = new StringWriter();
	protected readonly StringWriter Output = new StringWriter();
	protected readonly string DataFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", DataFile);
		Console.SetError(Errors);
		Console.SetOut(Output);
		Restart();
	}

	/// <summary>A new run of the program on the same GAME_DATA.</summary>
	protected void Restart()
	{
		Engine.Reset();
		Social.Active = null;
		Android.AndroidActivity.Paid = false;
		GameServer.GameServerStandIn.Reset();
	}

	protected string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
			Host.Execute(command, output);
		return output.ToString();
	}

	protected string Show()
	{
		return Run("show");
	}

	public void Dispose()
	{
		File.Delete(DataFile);
		File.Delete(DataFile + ".server");
	}
}
