/*
 * Config-sync value holders. SyncedConfigEntry wraps a BepInEx ConfigEntry, and CustomSyncedValue
 * keeps a typed value in its base's BoxedValue. Both route a local assignment either to the live
 * value or to LocalBaseValue.
 */
#nullable enable
using BepInEx.Configuration;
using JetBrains.Annotations;

namespace ServerSync;

[PublicAPI]
internal abstract class OwnConfigEntryBase
{
	public object? LocalBaseValue;

	public abstract ConfigEntryBase BaseConfig { get; }

	public bool SynchronizedConfig = true;
}

[PublicAPI]
internal class SyncedConfigEntry<T> : OwnConfigEntryBase
{
	public readonly ConfigEntry<T> SourceConfig;

	public SyncedConfigEntry(ConfigEntry<T> sourceConfig)
	{
		SourceConfig = sourceConfig;
	}

	public override ConfigEntryBase BaseConfig => SourceConfig;

	public T Value
	{
		get => SourceConfig.Value;
		set => SourceConfig.Value = value;
	}

	public void AssignLocalValue(T value)
	{
		// While LocalBaseValue is null, the value goes straight into the config entry; otherwise
		// it is stored in LocalBaseValue.
		if (LocalBaseValue == null)
		{
			Value = value;
		}
		else
		{
			LocalBaseValue = value;
		}
	}
}

[PublicAPI]
internal sealed class CustomSyncedValue<T> : CustomSyncedValueBase
{
	public T Value
	{
		get => (T)BoxedValue!;
		set => BoxedValue = value;
	}

	public CustomSyncedValue(ConfigSync configSync, string identifier, T value = default!, int priority = 0) : base(configSync, identifier, typeof(T), priority)
	{
		Value = value;
	}

	public void AssignLocalValue(T value)
	{
		// The assignment changes Value only when localIsOwner is set; otherwise it is kept in
		// LocalBaseValue.
		if (localIsOwner)
		{
			Value = value;
		}
		else
		{
			LocalBaseValue = value;
		}
	}
}

internal class ConfigurationManagerAttributes
{
	[UsedImplicitly]
	public bool? ReadOnly = false;
}
