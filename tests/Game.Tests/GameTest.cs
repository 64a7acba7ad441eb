/*
 * Base class for the game's tests. Each instance points GAME_DATA at its own temporary file,
 * captures console output and errors, and resets the engine, so a test starts with no saved data
 * and a fresh world. Tests then drive the program with Host commands and read its state through
 * the storage singletons. Parallel runs are turned off for the whole assembly because the engine,
 * the console writers and the environment variable are shared by the whole process.
 */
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
	/// <summary>
	/// Collects everything written to Console.Error during the test; AssertNoException searches
	/// this text.
	/// </summary>
	protected readonly StringWriter Errors = new StringWriter();
	protected readonly StringWriter Output = new StringWriter();
	/// <summary>
	/// A unique name per instance keeps saved data from leaking between tests. Dispose deletes this
	/// file and its ".server" companion.
	/// </summary>
	protected readonly string DataFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		// Set before the first Restart, so every run within the test uses the same file.
		Environment.SetEnvironmentVariable("GAME_DATA", DataFile);
		Console.SetError(Errors);
		Console.SetOut(Output);
		Restart();
	}

	/// <summary>A new run of the program on the same GAME_DATA.</summary>
	protected void Restart()
	{
		// Clears the signed-in platform, the paid flag and GameServer.GameServerStandIn, so a
		// restart acts like a new launch that keeps only the data file.
		Engine.Reset();
		Social.Active = null;
		Android.AndroidActivity.Paid = false;
		GameServer.GameServerStandIn.Reset();
	}

	protected string Run(params string[] commands)
	{
		// Each call gets its own writer, so the returned text holds only these commands' output.
		StringWriter output = new StringWriter();
		foreach (string command in commands)
			Host.Execute(command, output);
		return output.ToString();
	}

	protected string Show()
	{
		return Run("show");
	}

	protected void AssertNoException()
	{
		Assert.DoesNotContain("Exception", Errors.ToString());
	}

	protected static GameInformationStorage GIS { get { return GameInformationStorage.GetSharedInstance(); } }
	/// <summary>
	/// Stored balances are XORed with Constants.davinci, and XORing again gives the plain number.
	/// SetBalance applies the same mask when it writes.
	/// </summary>
	protected static int Gold { get { return GIS.GetGold() ^ Constants.davinci; } }
	protected static int BlackSoul { get { return GIS.GetBlackSoul() ^ Constants.davinci; } }
	protected static int RedSoul { get { return GIS.GetRedSoul() ^ Constants.davinci; } }

	protected static object Define(DefineType type)
	{
		return DefineManager.Instance().GetDefine(type);
	}

	protected static void SetDefine(DefineType type, object value)
	{
		DefineManager.Instance().SetDefine(type, value);
	}

	protected static void SetBalance(int gold, int blackSoul, int redSoul)
	{
		SetDefine(DefineType.EncryptGold, gold ^ Constants.davinci);
		SetDefine(DefineType.EncryptBlacksoul, blackSoul ^ Constants.davinci);
		SetDefine(DefineType.EncryptRedsoul, redSoul ^ Constants.davinci);
	}

	// Past the prologue, today's missions and the first-play offers, straight into the Menu scene.
	protected void StartMenu()
	{
		// These defines are written before Host.Start so they are in place when the program
		// starts.
		SetDefine(DefineType.Prologue, "clear");
		SetDefine(DefineType.MissionDay, DateTime.Today.ToString());
		SetDefine(DefineType.FirstPlay, 1);
		Host.Start();
		Application.LoadLevel("Menu");
		Host.Wait(0.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	public void Dispose()
	{
		// File.Delete does not throw for a missing file, so disposal works even when nothing was
		// ever written to the server file.
		File.Delete(DataFile);
		File.Delete(DataFile + ".server");
	}
}
