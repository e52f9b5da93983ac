/*
 * Checks everything the Monstrum plugin sets up at load: registration counts, sample items, a
 * piece, a creature and a location, the rack maps, the Harmony patches it owns and its upgrade
 * command. It then destroys the plugin's object and reads the saved config back. The test depends
 * on exact numbers, so adding or removing any registration changes its expectations.
 */
using System.IO;
using System.Linq;
using CreatureManager;
using ItemManager;
using LocationManager;
using Monstrum;
using PieceManager;
using UnityEngine;
using UpgradeWorld;
using Xunit;

namespace Tests;

[Collection("game")]
public class MonstrumStartTests
{
	[Fact]
	public void AwakeAndStartRegisterEverythingAndQuitSavesTheConfig()
	{
		// These are exact counts; one more or one fewer registration of any kind fails here.
		Assert.Equal(28, Item.registeredItems.Count);
		Assert.Equal(4, BuildPiece.registeredPieces.Count);
		Assert.Equal(22, Creature.registeredCreatures.Count);
		Assert.Equal(6, Location.registeredLocations.Count);
		Assert.Equal(427, PrefabManager.registeredPrefabs.Count);
		// Every registered prefab must have loaded from its bundle.
		Assert.All(Item.registeredItems.Select(i => i.Prefab).Concat(BuildPiece.registeredPieces.Select(p => p.Prefab))
			.Concat(Creature.registeredCreatures.Select(c => c.Prefab)).Concat(Location.registeredLocations.Select(l => l.Prefab))
			.Concat(PrefabManager.registeredPrefabs.Select(p => p.Prefab)), Assert.NotNull);

		Item saddle = Item.registeredItems.Single(i => i.Prefab.name == "SaddleBoar_TW");
		// The saddle is made at a workbench of level 3.
		Assert.Equal(new[] { (ItemManager.CraftingTable.Workbench, 3) }, saddle.Crafting);
		Assert.Equal(new[] { ("RazorbackLeather_TW", 12), ("RazorbackTusk_TW", 4), ("TrophyRazorback_TW", 1) }, saddle.RequiredItems);
		BuildPiece rug = BuildPiece.registeredPieces.Single(p => p.Prefab.name == "rug_Fox_TW");
		// The tuple compares the piece's single category, its English name and its first
		// requirement of five pelts with a true flag.
		Assert.Equal(("Warfare", "Fox rug", ("FoxPelt_TW", 5, true)), (rug.Category.Single(), rug.Name["English"], rug.RequiredItems[0]));

		Creature fox = Creature.registeredCreatures.Single(c => c.Prefab.name == "Fox_TW");
		Assert.True(fox.CanBeTamed);
		Assert.Equal(100f, fox.Drops["FoxMeat_TW"].DropChance);
		// The fox has exactly two spawners, one for day and one for night, and both are in the
		// Meadows.
		Assert.Equal(new[] { SpawnTime.Day, SpawnTime.Night }, fox.Spawners.Select(s => s.SpecificSpawnTime));
		Assert.All(fox.Spawners, s => Assert.Equal(Heightmap.Biome.Meadows, s.Biome));
		// Spawners summed over all 22 creatures.
		Assert.Equal(14, Creature.registeredCreatures.Sum(c => c.Spawners.Count));

		Location altar = Location.registeredLocations.Single(l => l.Prefab.name == "AltarSvalt_TW");
		Assert.Equal((Heightmap.Biome.BlackForest, 15), (altar.Biome, altar.Count));
		// The door component must be on the altar's child as well as on the standalone door prefab
		// in the bundle.
		Assert.NotNull(altar.Prefab.transform.Find("SvaltBossDoor").GetComponent<SvaltStuff.SvaltDoorComponent>());
		Assert.NotNull(PrefabManager.bundles.Values.Single().LoadAsset<GameObject>("SvaltBossDoor").GetComponent<SvaltStuff.SvaltDoorComponent>());

		// The drying-rack map holds exactly one pair, and both fast-rack maps hold the same two
		// pairs in this order.
		Assert.Equal(("SharkMeat_TW", "CookedSharkMeat_TW"), (MonstrumPlugin.racks.Keys.Single().name, MonstrumPlugin.racks.Values.Single().name));
		foreach (var map in new[] { MonstrumPlugin.fastracks, MonstrumPlugin.smallfastracks })
			Assert.Equal(new[] { "FoxMeat_TW>CookedFoxMeat_TW", "BearSteak_TW>CookedBearSteak_TW" }, map.Select(p => p.Key.name + ">" + p.Value.name));

		(System.Type, string)[] patched =
		{
			(typeof(Player), "StartDoodadControl"), (typeof(Player), "StopDoodadControl"), (typeof(Humanoid), "StartAttack"),
			(typeof(Player), "AttachStop"), (typeof(Player), "UpdateDoodadControls"), (typeof(Player), "CanConsumeItem"),
			(typeof(ZNet), "OnNewConnection"), (typeof(ZNet), "Disconnect"), (typeof(FejdStartup), "ShowConnectError"),
			(typeof(OfferingBowl), "SpawnBoss"), (typeof(MonsterAI), "SetTarget"), (typeof(Character), "OnDeath")
		};
		// Each listed method must carry a patch owned by "Tellarix.Monstrum".
		foreach ((System.Type type, string method) in patched) Assert.Contains("Tellarix.Monstrum", Game.PatchOwners(type, method));

		(string name, _, string[] commands) = Upgrade.registeredCommands.Single();
		Assert.Equal("monstrum", name);
		Assert.StartsWith("locations_add AltarAsmodeus_TW,AltarVrykolathas_TW,AltarSvalt_TW,", commands.Single());

		// Destroying the plugin's object makes it save the config, which is read back below.
		Object.Destroy(Game.Plugin<MonstrumPlugin>().gameObject);
		string[] cfg = File.ReadAllLines(Path.Combine(BepInEx.Paths.ConfigPath, "Tellarix.Monstrum.cfg"));
		// If the line is missing, IndexOf gives -1, Take yields nothing and Last throws, so the
		// test fails there.
		int key = System.Array.IndexOf(cfg, "Lock Configuration = On");
		Assert.Equal("[1 - General]", cfg.Take(key).Last(l => l.StartsWith("[")));
		// The line just above the key must end with the synced tag, and the nearest header above
		// it must be the general section.
		Assert.EndsWith("[Synced with Server]", cfg[key - 1]);
	}
}
