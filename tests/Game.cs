/*
 * Shared fixture for every test in the "game" collection. xUnit builds it once, and test
 * parallelization is off for the whole assembly, so the tests that use the plugins' static state
 * run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using HarmonyLib;
using Monstrum;
using PelriZo;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>Loads both plug-ins once, through the host's loader, into a fresh config folder; keeps the console log.</summary>
public class Game
{
	public readonly StringWriter Log = new();

	public Game()
	{
		Paths.ConfigPath = Directory.CreateTempSubdirectory("plugins-config").FullName;
		// The synchronized wrapper lets writes from more than one thread go into the same log.
		Console.SetOut(TextWriter.Synchronized(Log));
		Chainloader.LoadPlugins(typeof(MelteNoFixesPlugin).Assembly.Location, typeof(MonstrumPlugin).Assembly.Location);
		Time.Frame(0.02f);
	}

	public static T Plugin<T>() => Chainloader.Plugins.OfType<T>().Single();

	/// <summary>
	/// Returns the Harmony owner ids that patch the method, or an empty array when the method has
	/// no patches.
	/// </summary>
	public static string[] PatchOwners(Type type, string method) =>
		Harmony.GetPatchInfo(AccessTools.Method(type, method))?.Owners.ToArray() ?? Array.Empty<string>();
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<Game>
{
}
