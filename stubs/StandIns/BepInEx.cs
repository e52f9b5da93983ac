// Stand-in for the parts of the BepInEx mod loader that the two plug-ins and the example host call. Not BepInEx:
// the plug-in attributes and base class, a console log, a plain .cfg config file and a loader that creates each
// plug-in on its own GameObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public string GUID { get; }
		public string Name { get; }
		public Version Version { get; }

		public BepInPlugin(string GUID, string Name, string Version)
		{
			this.GUID = GUID;
			this.Name = Name;
			this.Version = new Version(Version);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class BepInDependency : Attribute
	{
		public enum DependencyFlags
		{
			HardDependency = 1
		}

		/// <summary>
		/// The GUID and flags are ignored in this stub, unlike BepInEx, which keeps them so that
		/// its chainloader loads the named plug-in first and skips a plug-in whose hard dependency
		/// is missing.
		/// </summary>
		public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
		{
		}
	}

	public static class Paths
	{
		/// <summary>The config folder; the host sets it before it loads the plug-ins.</summary>
		public static string ConfigPath = "";
	}

	public abstract class BaseUnityPlugin : MonoBehaviour
	{
		public ManualLogSource Logger { get; }
		public ConfigFile Config { get; }

		protected BaseUnityPlugin()
		{
			BepInPlugin info = GetType().GetCustomAttribute<BepInPlugin>();
			Logger = Logging.Logger.CreateLogSource(info.Name);
			Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"));
		}
	}
}

namespace BepInEx.Bootstrap
{
	public static class Chainloader
	{
		public static readonly List<BaseUnityPlugin> Plugins = new();

		/// <summary>Loads each plug-in assembly and creates every [BepInPlugin] class in it on a GameObject of its
		/// own, which calls its Awake. Dependencies are not resolved.</summary>
		public static void LoadPlugins(params string[] assemblyPaths)
		{
			foreach (string path in assemblyPaths)
			{
				foreach (Type type in Assembly.LoadFrom(path).GetTypes())
				{
					BepInPlugin info = type.GetCustomAttribute<BepInPlugin>();
					if (info == null) continue;
					Console.WriteLine($"[Info   :   BepInEx] Loading [{info.Name} {info.Version}]");
					GameObject holder = new(type.FullName);
					Plugins.Add((BaseUnityPlugin)holder.AddComponent(type));
				}
			}
		}
	}
}

namespace BepInEx.Logging
{
	public class ManualLogSource
	{
		public string SourceName { get; }

		public ManualLogSource(string sourceName) => SourceName = sourceName;

		public void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{SourceName}] {data}");
		public void LogInfo(object data) => Log("Info", data);
		public void LogError(object data) => Log("Error", data);
		public void LogWarning(object data) => Log("Warning", data);
		public void LogDebug(object data) => Log("Debug", data);
	}

	public static class Logger
	{
		public static ManualLogSource CreateLogSource(string sourceName) => new(sourceName);
	}
}

namespace BepInEx.Configuration
{
	public class ConfigFile
	{
		public string ConfigFilePath { get; }
		public readonly List<ConfigEntryBase> Entries = new();

		public ConfigFile(string configPath) => ConfigFilePath = configPath;

		/// <summary>The entry takes the value the file holds for it, else the default; a key bound twice gives the
		/// entry already bound.</summary>
		public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription = null)
		{
			// A key already bound with another type gets a second entry in this stub, whereas
			// BepInEx casts the entry it holds to ConfigEntry<T> and throws on the mismatch.
			if (Entries.FirstOrDefault(e => e.Section == section && e.Key == key) is ConfigEntry<T> bound) return bound;
			ConfigEntry<T> entry = new(section, key, defaultValue, configDescription);
			if (Read().TryGetValue((section, key), out string value)) entry.SetSerializedValue(value);
			// Nothing is written to disk here; BepInEx saves the file after binding a new entry
			// while SaveOnConfigSet is on, which is its default.
			Entries.Add(entry);
			return entry;
		}

		/// <summary>Writes every entry under its [section], with its description and its value.</summary>
		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
			using StreamWriter writer = new(ConfigFilePath);
			foreach (IGrouping<string, ConfigEntryBase> section in Entries.GroupBy(e => e.Section))
			{
				writer.WriteLine($"[{section.Key}]");
				foreach (ConfigEntryBase entry in section)
				{
					writer.WriteLine();
					writer.WriteLine("## " + entry.Description?.Description);
					writer.WriteLine($"{entry.Key} = {entry.GetSerializedValue()}");
				}
				writer.WriteLine();
			}
		}

		/// <summary>Reads the file back into the bound entries that it holds.</summary>
		public void Reload()
		{
			Dictionary<(string, string), string> values = Read();
			foreach (ConfigEntryBase entry in Entries)
			{
				if (values.TryGetValue((entry.Section, entry.Key), out string value)) entry.SetSerializedValue(value);
			}
		}

		private Dictionary<(string, string), string> Read()
		{
			Dictionary<(string, string), string> values = new();
			if (!File.Exists(ConfigFilePath)) return values;
			string section = "";
			foreach (string raw in File.ReadAllLines(ConfigFilePath))
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
				else if (!line.StartsWith("#") && line.IndexOf('=') is int equals and >= 0)
				{
					values[(section, line.Substring(0, equals).Trim())] = line.Substring(equals + 1).Trim();
				}
			}
			return values;
		}
	}

	public abstract class ConfigEntryBase
	{
		public string Section { get; }
		public string Key { get; }
		public ConfigDescription Description { get; }
		public abstract object BoxedValue { get; set; }

		protected ConfigEntryBase(string section, string key, ConfigDescription description)
		{
			Section = section;
			Key = key;
			Description = description;
		}

		public string GetSerializedValue() => Convert.ToString(BoxedValue, CultureInfo.InvariantCulture);

		public void SetSerializedValue(string value)
		{
			Type type = BoxedValue.GetType();
			BoxedValue = type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	public class ConfigEntry<T> : ConfigEntryBase
	{
		/// <summary>
		/// Setting Value here neither clamps to AcceptableValues nor raises SettingChanged, both of
		/// which BepInEx does.
		/// </summary>
		public T Value { get; set; }

		public override object BoxedValue
		{
			get => Value;
			set => Value = (T)value;
		}

		public ConfigEntry(string section, string key, T defaultValue, ConfigDescription description) : base(section, key, description)
		{
			Value = defaultValue;
		}
	}

	public class ConfigDescription
	{
		public string Description { get; }
		public AcceptableValueBase AcceptableValues { get; }
		public object[] Tags { get; }

		public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
		{
			Description = description;
			AcceptableValues = acceptableValues;
			Tags = tags;
		}
	}

	public abstract class AcceptableValueBase
	{
		protected AcceptableValueBase(Type valueType)
		{
		}

		public abstract object Clamp(object value);
		public abstract bool IsValid(object value);
		public abstract string ToDescriptionString();
	}

	public struct KeyboardShortcut
	{
		public static readonly IEnumerable<KeyCode> AllKeyCodes = (KeyCode[])Enum.GetValues(typeof(KeyCode));
	}
}
