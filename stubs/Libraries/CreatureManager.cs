// Stand-in for the CreatureManager library that Monstrum compiles in. Not the library: it loads each creature from the
// plug-in's embedded placeholder bundle and records what it is given: the creatures, their drops and spawners.
using System.Collections.Generic;
using UnityEngine;

namespace CreatureManager
{
	public enum SpawnTime
	{
		Day,
		Night,
		Always
	}

	public record struct Range(float min, float max);

	public class Drop
	{
		public Range Amount = new(1, 1);
		public float DropChance = 100f;
		public bool MultiplyDropByLevel = true;
	}

	/// <summary>The drops by item name; naming an item adds its drop.</summary>
	public class DropList : Dictionary<string, Drop>
	{
		public new Drop this[string prefabName] => TryGetValue(prefabName, out Drop drop) ? drop : base[prefabName] = new Drop();
	}

	public class Creature
	{
		public static readonly List<Creature> registeredCreatures = new();

		public readonly GameObject Prefab;
		public readonly DropList Drops = new();
		public readonly List<Spawner> Spawners = new();
		public bool CanBeTamed;
		public string FoodItems = "";
		public Range RequiredAltitude = new(-1000f, 1000f);

		public Creature(string assetBundleFileName, string prefabName)
		{
			Prefab = ItemManager.PrefabManager.RegisterAssetBundle(assetBundleFileName).LoadAsset<GameObject>(prefabName);
			registeredCreatures.Add(this);
		}

		public class Spawner
		{
			public Heightmap.Biome Biome = Heightmap.Biome.Meadows;
			public SpawnTime SpecificSpawnTime = SpawnTime.Always;
			public Range GroupSize = new(1, 1);
			public int CheckSpawnInterval = 600;
			public float SpawnChance = 100f;
			public bool CanHaveStars = true;
			public int Maximum = 1;
			public Range SpawnDistanceFromCenter = new(0f, 10000f);

			public Spawner(Creature creature) => creature.Spawners.Add(this);
		}
	}
}
