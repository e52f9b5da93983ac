// Stand-in for the LocationManager library that Monstrum compiles in. Not the library: it loads each location from the
// plug-in's embedded placeholder bundle and records the locations it is given.
using System.Collections.Generic;
using UnityEngine;

namespace LocationManager
{
	public enum Rotation
	{
		Random
	}

	public record struct Range(float min, float max);

	public class Location
	{
		public static readonly List<Location> registeredLocations = new();

		public readonly GameObject Prefab;
		public bool CanSpawn = true;
		public Heightmap.BiomeArea SpawnArea = Heightmap.BiomeArea.Everything;
		public bool Prioritize;
		public bool PreferCenter;
		public Rotation Rotation = Rotation.Random;
		public Range HeightDelta = new(0f, 1000f);
		public bool SnapToWater;
		public Heightmap.Biome Biome = Heightmap.Biome.Meadows;
		public Range SpawnAltitude = new(0f, 1000f);
		public float MinimumDistanceFromGroup;
		public string GroupName = "";
		public int Count = 1;
		public bool ClearArea;
		public bool Unique;

		public Location(string assetBundleFileName, string prefabName)
		{
			Prefab = ItemManager.PrefabManager.RegisterAssetBundle(assetBundleFileName).LoadAsset<GameObject>(prefabName);
			registeredLocations.Add(this);
		}
	}
}
