// Stand-in for the rest of the ServerSync library (the first commit holds part of it in
// 002_Monstrum/src/ServerSync/ServerSync.cs). Not the library: ConfigSync keeps the entries it is given; nothing is
// sent to a server.
#nullable enable
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using JetBrains.Annotations;

namespace ServerSync;

[PublicAPI]
internal class ConfigSync
{
	public readonly string Name;
	public string? DisplayName;
	public string? CurrentVersion;
	public string? MinimumRequiredVersion;
	public bool ModRequired;

	public readonly List<OwnConfigEntryBase> allConfigs = new();
	public OwnConfigEntryBase? lockedConfig;

	public ConfigSync(string name) => Name = name;

	public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
	{
		SyncedConfigEntry<T> syncedEntry = new(configEntry);
		allConfigs.Add(syncedEntry);
		return syncedEntry;
	}

	public SyncedConfigEntry<T> AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig) where T : IConvertible
	{
		SyncedConfigEntry<T> lockingEntry = new(lockingConfig);
		lockedConfig = lockingEntry;
		return lockingEntry;
	}
}

[PublicAPI]
internal abstract class CustomSyncedValueBase
{
	public object? LocalBaseValue;
	public bool localIsOwner = true;
	public object? BoxedValue;

	protected CustomSyncedValueBase(ConfigSync configSync, string identifier, Type type, int priority)
	{
	}
}
