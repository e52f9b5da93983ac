/*
 * Builds config entries that are bound to the BepInEx config file and registered with ServerSync,
 * and marks each description as synced or not. Also holds an on/off enum and a keyboard-shortcut
 * validator.
 */
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using ServerSync;
using UnityEngine;

namespace Monstrum;

public partial class MonstrumPlugin
{
	private class ConfigurationManagerAttributes
	{
		public bool? Browsable = false;
	}

	public enum Toggle
	{
		On = 1,
		Off = 0
	}

	/// <summary>
	/// The synced or not-synced note is added to the description before Bind, so it appears in the
	/// file. SynchronizedConfig is then set on the ServerSync entry that wraps the bound entry.
	/// </summary>
	private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description,
		bool synchronizedSetting = true)
	{
		ConfigDescription extendedDescription =
			new(
				description.Description +
				(synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
				description.AcceptableValues, description.Tags);
		ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

		SyncedConfigEntry<T> syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
		syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

		return configEntry;
	}

	private ConfigEntry<T> config<T>(string group, string name, T value, string description,
		bool synchronizedSetting = true) =>
		config(group, name, value, new ConfigDescription(description), synchronizedSetting);

    private class AcceptableShortcuts : AcceptableValueBase
    {
        public AcceptableShortcuts() : base(typeof(KeyboardShortcut))
        {
        }

        /// <summary>
        /// Clamp returns the value unchanged and IsValid accepts anything. Only the description
        /// lists key codes.
        /// </summary>
        public override object Clamp(object value) => value;
        public override bool IsValid(object value) => true;

        public override string ToDescriptionString() =>
            "# Acceptable values: " + string.Join(", ", KeyboardShortcut.AllKeyCodes);
    }
}
