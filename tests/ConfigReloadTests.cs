/*
 * Checks that changing the plugin's config file on disk reloads its values, and that the reload
 * handler ignores an event that comes within a second of the previous reload or while the file is
 * missing. The first test writes to the file and lets the live watcher react. The second test
 * turns off the watcher's events and calls the private handler through reflection, setting the
 * private last-reload time by hand to pick each case.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BepInEx.Configuration;
using Monstrum;
using Xunit;

namespace Tests;

[Collection("game")]
public class ConfigReloadTests
{
	private readonly MonstrumPlugin plugin = Game.Plugin<MonstrumPlugin>();
	private readonly string path = Path.Combine(BepInEx.Paths.ConfigPath, "Tellarix.Monstrum.cfg");

	/// <summary>
	/// Taking the fixture makes xUnit build it first, so the plugins are loaded before a test runs.
	/// </summary>
	public ConfigReloadTests(Game game)
	{
	}

	/// <summary>
	/// Looks the entry up on every read. Single throws unless exactly one entry has this key.
	/// </summary>
	private ConfigEntry<MonstrumPlugin.Toggle> Lock =>
		(ConfigEntry<MonstrumPlugin.Toggle>)plugin.Config.Entries.Single(e => e.Key == "Lock Configuration");

	/// <summary>Writes the file whole in one step, as an editor that saves by renaming does.</summary>
	private void Write(string value)
	{
		// The text goes to a side file that then replaces the config in one move, so the watcher
		// never reads a half-written file.
		File.WriteAllText(path + ".tmp", $"[1 - General]\nLock Configuration = {value}\n");
		File.Move(path + ".tmp", path, true);
	}

	private FieldInfo Field(string name) => typeof(MonstrumPlugin).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>
	/// Calls the private handler with a Changed event for the config file, as the watcher would
	/// raise it. The sender is this test object.
	/// </summary>
	private void WatcherEvent() =>
		typeof(MonstrumPlugin).GetMethod("ReadConfigValues", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(plugin, new object[] { this, new FileSystemEventArgs(WatcherChangeTypes.Changed, BepInEx.Paths.ConfigPath, "Tellarix.Monstrum.cfg") });

	/// <summary>
	/// Polls every 50 ms until the time is up, then checks once more, so a change made during the
	/// last sleep still counts.
	/// </summary>
	private bool Within(TimeSpan time, Func<bool> condition)
	{
		for (Stopwatch watch = Stopwatch.StartNew(); watch.Elapsed < time; Thread.Sleep(50))
			if (condition()) return true;
		return condition();
	}

	[Fact]
	public void EditingTheFileWhileRunningReloadsIt()
	{
		// Waiting 1.1 s puts the previous reload more than a second back; the second test shows
		// that a closer event is ignored.
		Thread.Sleep(1100);
		Write("Off");
		Assert.True(Within(TimeSpan.FromSeconds(5), () => Lock.Value == MonstrumPlugin.Toggle.Off));
		Thread.Sleep(1100);
		Write("On");
		Assert.True(Within(TimeSpan.FromSeconds(5), () => Lock.Value == MonstrumPlugin.Toggle.On));
	}

	[Fact]
	public void AnEventWithinASecondOfTheLastReloadOrWithoutTheFileIsNotTaken()
	{
		// With the watcher's events off, only the calls to WatcherEvent below reach the handler.
		FileSystemWatcher watcher = (FileSystemWatcher)Field("_watcher").GetValue(plugin);
		watcher.EnableRaisingEvents = false;
		try
		{
			Write("Off");
			// MinValue makes the last reload as old as possible, so this event is taken.
			Field("_lastReloadTime").SetValue(plugin, DateTime.MinValue);
			WatcherEvent();
			Assert.Equal(MonstrumPlugin.Toggle.Off, Lock.Value);

			Write("On");
			// The reload just above stamped the current time, so this event is dropped and the
			// value stays Off although the file now says On.
			WatcherEvent();
			Assert.Equal(MonstrumPlugin.Toggle.Off, Lock.Value);
			Field("_lastReloadTime").SetValue(plugin, DateTime.Now.AddSeconds(-1.1));
			WatcherEvent();
			Assert.Equal(MonstrumPlugin.Toggle.On, Lock.Value);

			// With the file gone the event is not taken, and the time stays MinValue: it is
			// stamped only when a reload happens.
			File.Delete(path);
			Field("_lastReloadTime").SetValue(plugin, DateTime.MinValue);
			WatcherEvent();
			Assert.Equal(DateTime.MinValue, Field("_lastReloadTime").GetValue(plugin));
		}
		finally
		{
			// Turning events back on in finally leaves live reloading working for later tests.
			watcher.EnableRaisingEvents = true;
		}
	}
}
