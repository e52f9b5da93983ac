// The example host, a stand-in for BepInEx's part in the game: it sets the config folder, loads the two plug-ins,
// creates each [BepInPlugin] class on its own GameObject (Awake), runs a few frames (Start, Update) and destroys
// the plug-ins on quit (OnDestroy). [BepInDependency] is not resolved.
using System;
using System.IO;
using BepInEx;
using BepInEx.Bootstrap;
using UnityEngine;
using Object = UnityEngine.Object;

string root = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "BepInEx");
Paths.ConfigPath = Path.Combine(root, "config");
Directory.CreateDirectory(Paths.ConfigPath);

Chainloader.LoadPlugins(Path.Combine(AppContext.BaseDirectory, "PelriZo.dll"), Path.Combine(AppContext.BaseDirectory, "Monstrum.dll"));
for (int frame = 0; frame < 5; frame++) Time.Frame(0.02f);

foreach (BaseUnityPlugin plugin in Chainloader.Plugins)
{
	Console.WriteLine($"Quitting {plugin.GetType().FullName}");
	Object.Destroy(plugin.gameObject);
}
Console.WriteLine("Config folder: " + Paths.ConfigPath);
