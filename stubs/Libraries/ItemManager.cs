// Stand-in for the ItemManager library that Monstrum compiles in. Not the library: it loads each prefab from the
// plug-in's embedded placeholder bundle and records what it is given, a list of each kind.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ItemManager
{
	public enum CraftingTable
	{
		Workbench,
		Cauldron
	}

	public class Item
	{
		public static readonly List<Item> registeredItems = new();

		public readonly GameObject Prefab;
		public readonly List<(CraftingTable Table, int Level)> Crafting = new();
		public readonly List<(string Item, int Amount)> RequiredItems = new();
		public int CraftAmount = 1;

		public Item(string assetBundleFileName, string prefabName)
		{
			Prefab = PrefabManager.RegisterAssetBundle(assetBundleFileName).LoadAsset<GameObject>(prefabName);
			registeredItems.Add(this);
		}
	}

	public static class PrefabManager
	{
		public static readonly Dictionary<string, AssetBundle> bundles = new();
		public static readonly List<(GameObject Prefab, bool AddToObjectDb)> registeredPrefabs = new();

		/// <summary>The bundle embedded in the plug-in as &lt;assembly&gt;.&lt;folder&gt;.&lt;file&gt;, loaded once.</summary>
		public static AssetBundle RegisterAssetBundle(string assetBundleFileName, string folderName = "assets")
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			string resource = $"{assembly.GetName().Name}.{folderName}.{assetBundleFileName}";
			if (!bundles.TryGetValue(resource, out AssetBundle bundle))
			{
				bundles[resource] = bundle = AssetBundle.LoadFromStream(assembly.GetManifestResourceStream(resource));
			}
			return bundle;
		}

		public static GameObject RegisterPrefab(string assetBundleFileName, string prefabName, bool addToObjectDb = false)
		{
			GameObject prefab = RegisterAssetBundle(assetBundleFileName).LoadAsset<GameObject>(prefabName);
			registeredPrefabs.Add((prefab, addToObjectDb));
			return prefab;
		}
	}
}

internal static class CollectionInitializers
{
	public static void Add<A, B>(this List<(A, B)> list, A a, B b) => list.Add((a, b));
	public static void Add<A, B, C>(this List<(A, B, C)> list, A a, B b, C c) => list.Add((a, b, c));
}
