/*
 * Sets up the mod as a BepInEx plugin. Awake loads translations, creates the server-locking config
 * entry and a watcher that reloads the config file, then registers build pieces, items, world
 * locations, creatures, spawners and effect prefabs from the "monsters" asset bundle, and applies
 * the assembly's Harmony patches last. Raw-to-cooked food pairs go into static dictionaries as
 * their items are created. Start registers a world-upgrade command naming the six locations built
 * in Awake. A Harmony postfix on Player.CanConsumeItem lets two shark foods be consumed while
 * their effect, or one of its category, is active, by removing that effect during the check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ServerSync;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using ItemManager;
using LocalizationManager;
using LocationManager;
using PieceManager;
using UnityEngine;
using SoftReferenceableAssets;
using UpgradeWorld;
using BepInEx.Bootstrap;
using CreatureManager;
using BepInEx.Logging;
using PrefabManager = ItemManager.PrefabManager;
using CraftingTable = ItemManager.CraftingTable;
using Range = CreatureManager.Range;

namespace Monstrum;

[BepInPlugin(ModGUID, ModName, ModVersion)]
[BepInDependency("Tellarix.Warfare", BepInDependency.DependencyFlags.HardDependency)]

public partial class MonstrumPlugin : BaseUnityPlugin
{
    /// <summary>
    /// Name, version and author are combined into the GUID below. ModVersion is also given to
    /// ConfigSync as both the current and the minimum required version.
    /// </summary>
    internal const string ModName = "Monstrum";
	internal const string ModVersion = "1.5.1";
	internal const string Author = "Tellarix";
	/// <summary>
	/// Resolves to the author, a dot, then the mod name. The same string keys the Harmony instance
	/// and the ConfigSync instance and, with a .cfg suffix, names the file the watcher follows.
	/// </summary>
	private const string ModGUID = Author + "." + ModName;
	private static string ConfigFileName = ModGUID + ".cfg";
	/// <summary>
	/// Built from BepInEx's config folder, a platform separator and the file name. The reload
	/// handler checks it with File.Exists before reloading.
	/// </summary>
	private static string ConfigFileFullPath = BepInEx.Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
	internal static string ConnectionError = "";

	/// <summary>
	/// A single Harmony instance keyed by the GUID, used for PatchAll at the very end of Awake.
	/// </summary>
	private readonly Harmony _harmony = new(ModGUID);

	/// <summary>
	/// Shared static log source under the mod name. The reload handler writes its debug and error
	/// messages here.
	/// </summary>
	public static readonly ManualLogSource MonstrumLogger =
		BepInEx.Logging.Logger.CreateLogSource(ModName);

	/// <summary>
	/// With ModRequired set and the minimum version equal to the current one, ServerSync expects a
	/// joining client to run this exact version. The static instance is also used by the config
	/// helper in the other part of this class.
	/// </summary>
	private static readonly ConfigSync ConfigSync = new(ModGUID)
		{ DisplayName = ModName, CurrentVersion = ModVersion, MinimumRequiredVersion = ModVersion, ModRequired = true };

	/// <summary>
	/// Lookup tables from a raw food's prefab to its cooked prefab, filled while Awake creates the
	/// items. racks receives shark meat, and both fast rack tables receive fox and bear meat.
	/// Dictionary.Add throws on a key already present, so a raw prefab can go into each table only
	/// once, and Awake must not run twice in one process.
	/// </summary>
	internal static Dictionary<GameObject, GameObject> racks = new();
	internal static Dictionary<GameObject, GameObject> smallracks = new();
	internal static Dictionary<GameObject, GameObject> fastracks = new();
	internal static Dictionary<GameObject, GameObject> smallfastracks = new();
	/// <summary>
	/// Awake adds no entries to ovens or fermenters.
	/// </summary>
	internal static Dictionary<GameObject, GameObject> ovens = new();
	internal static Dictionary<GameObject, GameObject> fermenters = new();

	/// <summary>
	/// Order matters. The lock entry and watcher come first, content registration follows, and
	/// Harmony patches are applied last. Any exception while registering, such as a failed Svalt
	/// door lookup, ends Awake before PatchAll and leaves the consume patch inactive.
	/// </summary>
	public void Awake()
	{
		// Translations are loaded before any piece, item or creature is created.
		Localizer.Load();

		// Goes through the config helper, so the description gets the synced suffix. The default
		// is On.
		_serverConfigLocked = config("1 - General", "Lock Configuration", Toggle.On,
			"If on, the configuration is locked and can be changed by server admins only.",true);
		// Marks this entry as ServerSync's locking entry. While it is On, ServerSync lets only
		// admins change the synced entries. The returned value is discarded.
		_ = ConfigSync.AddLockingConfigEntry(_serverConfigLocked);
		// Watches only the plugin's own .cfg inside the BepInEx config folder. EnableRaisingEvents
		// starts delivering events immediately.
		_watcher = new FileSystemWatcher(BepInEx.Paths.ConfigPath, ConfigFileName) { EnableRaisingEvents = true };
		// Changes, creation and renames all go to one handler. Its one-second gate absorbs the
		// bursts of events a single save can raise.
		_watcher.Changed += ReadConfigValues; _watcher.Created += ReadConfigValues; _watcher.Renamed += ReadConfigValues;
		
		
		//Location particles VFX
		PrefabManager.RegisterPrefab("monsters", "vfx_SawDust_TM");
		PrefabManager.RegisterPrefab("monsters", "vfx_Place_wood_pole_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_metal_blocked_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_build_hammer_default_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_build_hammer_metal_TM");
		
		PrefabManager.RegisterPrefab("monsters", "sfx_wood_destroyed_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_cavedoor_open_TW");
        
        
		// Registered with the flag false, and the result is passed to SetAsSvaltDoor. Separately,
		// a child with this name inside the AltarSvalt_TW prefab gets SvaltDoorComponent further
		// down.
		PrefabManager.RegisterPrefab("monsters", "SvaltBossDoor", false)
			.SetAsSvaltDoor();

		// ---------------------------------------------------------------------------------------------
		

		// ---------------------------------------------------------------------------------------------
		new BuildPiece("monsters", "rug_Fox_TW")
		{
			// Four rugs are defined, each a Workbench piece in the same build category that costs
			// pelts plus one trophy of the same animal. For example, the fox rug takes 5
			// FoxPelt_TW and 1 TrophyFox_TW.
			Category = { "Warfare" },
			Crafting = { PieceManager.CraftingTable.Workbench },
			Name = { { "English", "Fox rug" } },
			Description = { { "English", "" } },
			RequiredItems = { { "FoxPelt_TW", 5, true }, { "TrophyFox_TW", 1, true } }
		};
		new BuildPiece("monsters", "rug_Rotten_TW")
		{
			// Unlike the other three rugs, this one sets no English Name or Description.
			Category = { "Warfare" },
			Crafting = { PieceManager.CraftingTable.Workbench },
			RequiredItems = { { "RottenPelt_TW", 6, true }, { "TrophyRottingElk_TW", 1, true } }
		};
		new BuildPiece("monsters", "rug_BlackBear_TW")
		{
			Category = { "Warfare" },
			Crafting = { PieceManager.CraftingTable.Workbench },
			Name = { { "English", "Black bear rug" } },
			Description = { { "English", "" } },
			RequiredItems = { { "BlackBearPelt_TW", 4, true }, { "TrophyBlackBear_TW", 1, true } }
		};

		new BuildPiece("monsters", "rug_GrizzlyBear_TW")
		{
			Category = { "Warfare" },
			Crafting = { PieceManager.CraftingTable.Workbench },
			Name = { { "English", "Grizzly rug" } },
			Description = { { "English", "" } },
			RequiredItems = { { "GrizzlyBearPelt_TW", 6, true }, { "TrophyGrizzlyBear_TW", 1, true } }
		};

		// ---------------------------------------------------------------------------------------------------

		new Item("monsters", "RottingElkMeat_TW");
		// ---------------------------------------------
		new Item("monsters", "SaddleBoar_TW")
		{
			// Needs a level 3 Workbench. The three saddles use drops configured further down
			// (Razorback leather and tusks, Black bear pelt, Prowler fang), and each also takes
			// that creature's trophy.
			Crafting = { { CraftingTable.Workbench, 3 } },
			RequiredItems = { { "RazorbackLeather_TW", 12 }, { "RazorbackTusk_TW", 4 }, { "TrophyRazorback_TW", 1 } }
		};

		// ---------------------------------------------

		new Item("monsters", "SaddleBear_TW")
		{
			// The saddle's TrollBone_TW is not registered in this file.
			Crafting = { { CraftingTable.Workbench, 3 } },
			RequiredItems = { { "BlackBearPelt_TW", 6 }, { "TrollBone_TW", 2 }, { "TrophyBlackBear_TW", 1 } }
		};

		// ---------------------------------------------

		new Item("monsters", "SaddleProwler_TW")
		{
			// Needs a level 4 Workbench and combines Prowler fangs with the game's own LoxPelt.
			Crafting = { { CraftingTable.Workbench, 4 } },
			RequiredItems = { { "ProwlerFang_TW", 4 }, { "LoxPelt", 4 }, { "TrophyProwler_TW", 1 } }
		};

		// ---------------------------------------------

		Item foxRaw = new("monsters", "FoxMeat_TW");
		// Raw and cooked items are kept in locals only so their Prefab objects can be paired in
		// the rack tables.
		Item cookedFox = new("monsters", "CookedFoxMeat_TW");
		// Fox meat is paired in both the small and the regular fast rack tables. The same is done
		// for bear meat below, while shark meat later goes only into racks.
		smallfastracks.Add(foxRaw.Prefab, cookedFox.Prefab);
		fastracks.Add(foxRaw.Prefab, cookedFox.Prefab);
		// Cauldron level 1. One craft turns 1 FoxMeat_TW and 1 Honey into 2 jerky. The bear jerky
		// below mirrors this with BearSteak_TW.
		new Item("monsters", "FoxJerky_TW")
		{
			Crafting = { { CraftingTable.Cauldron, 1 } },
			RequiredItems = { { "FoxMeat_TW", 1 }, { "Honey", 1 } },
			CraftAmount = 2
		};

		Item bearRaw = new("monsters", "BearSteak_TW");
		Item cookedBear = new("monsters", "CookedBearSteak_TW");
		smallfastracks.Add(bearRaw.Prefab, cookedBear.Prefab);
		fastracks.Add(bearRaw.Prefab, cookedBear.Prefab);
		new Item("monsters", "BearJerky_TW")
		{
			Crafting = { { CraftingTable.Cauldron, 1 } },
			RequiredItems = { { "BearSteak_TW", 1 }, { "Honey", 1 } },
			CraftAmount = 2
		};

		// One each of four meats (two from this mod, two from the base game) gives 3 grills per
		// craft at Cauldron level 2.
		new Item("monsters", "MixedGrill_TW")
		{
			Crafting = { { CraftingTable.Cauldron, 2 } },
			RequiredItems =
			{
				{ "BearSteak_TW", 1 }, { "Sausages", 1 }, { "WolfMeat", 1 },
				{ "FoxMeat_TW", 1 }
			},
			CraftAmount = 3
		};

		// ----------------------------------------------------------------



		// -------------------------------------------------------

		PrefabManager.RegisterPrefab("monsters", "vfx_Place_chest_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_build_hammer_wood_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_treasurechest_destroyed_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_bones_pick_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_bones_pick_TW");
		
		// TROPHIES
		
		new Item("monsters", "TrophyProwler_TW");
		// Trophies are registered as plain items. The rug and saddle recipes above and the drop
		// tables below refer to them by these exact names, so a rename must be applied in all
		// three places. TrophyShark_TW is registered later, next to the shark.
		new Item("monsters", "TrophyGrizzlyBear_TW");
		new Item("monsters", "TrophyObsidianGolem_TW");
		new Item("monsters", "TrophyBlackBear_TW");
		new Item("monsters", "TrophyRazorback_TW");
		new Item("monsters", "TrophyCrawler_TW");
		new Item("monsters", "TrophyRottingElk_TW");
		new Item("monsters", "TrophyFox_TW");
		new Item("monsters", "TrophyAsmodeus_TW");
		new Item("monsters", "TrophySvalt_TW");
		new Item("monsters", "TrophyVrykolathas_TW");
		new Item("monsters", "FoxPelt_TW");

		// Altars

		Location altarasmodeus = new("monsters", "AltarAsmodeus_TW")
		{
			CanSpawn = true,
			SpawnArea = Heightmap.BiomeArea.Edge,
			Prioritize = true,
			PreferCenter = false,
			Rotation = Rotation.Random,
			HeightDelta = new LocationManager.Range(0f, 8f),
			SnapToWater = false,
			Biome = Heightmap.Biome.Meadows,
			SpawnAltitude = new LocationManager.Range(5f, 1000f),
			MinimumDistanceFromGroup = 2000f,
			GroupName = "altarasmodeus",
			Count = 10,
			ClearArea = true,
			Unique = false
		};

		// Every location here is configured the same way: Biome and SpawnArea choose where it may
		// appear, the altitude and height ranges bound the spot, and Count sets how many are
		// requested. This vegvisir asks for 15 anywhere in Meadows, 1500 apart within its own
		// group. The altar above asks for 10 on Meadows edges, 2000 apart.
		Location asmodeusvegvisir = new("monsters", "Vegvisir_location_Asmodeus_TW")
		{
			CanSpawn = true,
			SpawnArea = Heightmap.BiomeArea.Everything,
			Prioritize = true,
			PreferCenter = false,
			Rotation = Rotation.Random,
			HeightDelta = new LocationManager.Range(0f, 8f),
			SnapToWater = false,
			Biome = Heightmap.Biome.Meadows,
			SpawnAltitude = new LocationManager.Range(5f, 1000f),
			MinimumDistanceFromGroup = 1500f,
			GroupName = "vegvisirasmodeus",
			Count = 15,
			ClearArea = true,
			Unique = false
		};

		// Black Forest edge altar asking for 15, 1500 apart. HeightDelta is widened to 0 to 15,
		// compared with 0 to 8 for the Meadows locations.
		Location altarsvalt = new("monsters", "AltarSvalt_TW")
		{
			CanSpawn = true,
			SpawnArea = Heightmap.BiomeArea.Edge,
			Prioritize = true,
			PreferCenter = false,
			Rotation = Rotation.Random,
			HeightDelta = new LocationManager.Range(0f, 15f),
			SnapToWater = false,
			Biome = Heightmap.Biome.BlackForest,
			SpawnAltitude = new LocationManager.Range(5f, 1000f),
			MinimumDistanceFromGroup = 1500f,
			GroupName = "altarsvalt",
			Count = 15,
			ClearArea = true,
			Unique = false
		};
		
		// gd spawn
		
		PrefabManager.RegisterPrefab("monsters", "GDAncientShamanSpawner");

		// Loads the altar prefab straight from the asset bundle and adds SvaltDoorComponent to its
		// child named SvaltBossDoor. If that child is missing, Transform.Find returns null and the
		// .gameObject access throws, which stops the rest of Awake, including PatchAll.
		PrefabManager.RegisterAssetBundle("monsters", "assets")
			.LoadAsset<GameObject>("AltarSvalt_TW")
			.transform.Find("SvaltBossDoor")
			.gameObject.AddComponent<SvaltStuff.SvaltDoorComponent>();
		
		// Shares the GroupName altarsvalt with the Svalt altar rather than having its own group as
		// the Asmodeus vegvisir does. It asks for 12, 1000 apart, from altitude 3.
		Location svaltvegvisir = new("monsters", "Vegvisir_location_Svalt_TW")
		{
			CanSpawn = true,
			SpawnArea = Heightmap.BiomeArea.Everything,
			Prioritize = true,
			PreferCenter = false,
			Rotation = Rotation.Random,
			HeightDelta = new LocationManager.Range(0f, 8f),
			SnapToWater = false,
			Biome = Heightmap.Biome.BlackForest,
			SpawnAltitude = new LocationManager.Range(3f, 1000f),
			MinimumDistanceFromGroup = 1000f,
			GroupName = "altarsvalt",
			Count = 12,
			ClearArea = true,
			Unique = false
		};

		// vrykolathas alatar

		Location altarvrykolathas = new("monsters", "AltarVrykolathas_TW")
		{
			CanSpawn = true,
			SpawnArea = Heightmap.BiomeArea.Edge,
			Prioritize = true,
			PreferCenter = false,
			Rotation = Rotation.Random,
			HeightDelta = new LocationManager.Range(0f, 15f),
			SnapToWater = false,
			Biome = Heightmap.Biome.Swamp,
			SpawnAltitude = new LocationManager.Range(0f, 1000f),
			MinimumDistanceFromGroup = 1500f,
			GroupName = "altarvrykolathas",
			Count = 12,
			ClearArea = true,
			Unique = false
		};

		// vrykolathas wraith
		
		PrefabManager.RegisterPrefab("monsters", "Spawner_Hellwraith_1");
		// These two spawner prefabs are registered right before the Vrykolathas vegvisir, the last
		// of the six locations.
		PrefabManager.RegisterPrefab("monsters", "Spawner_Hellwraith_2");

		// The only one of the six locations with PreferCenter true, and it has the tightest
		// HeightDelta, 0 to 2. Like the Svalt vegvisir, it reuses its altar's GroupName.
		Location wraithsvegvisir = new("monsters", "Vegvisir_location_Vrykolathas_TW")
		{
			CanSpawn = true,
			SpawnArea = Heightmap.BiomeArea.Everything,
			Prioritize = true,
			PreferCenter = true,
			Rotation = Rotation.Random,
			HeightDelta = new LocationManager.Range(0f, 2f),
			SnapToWater = false,
			Biome = Heightmap.Biome.Swamp,
			SpawnAltitude = new LocationManager.Range(3f, 1000f),
			MinimumDistanceFromGroup = 1000f,
			GroupName = "altarvrykolathas",
			Count = 12,
			ClearArea = true,
			Unique = false
		};

		// asmodeus

		Creature bossAsmodeus = new("monsters", "BossAsmodeus_TW");
		// Boss drop pattern: the weapon drops once with chance 6, and the trophy drops once with
		// chance 100. MultiplyDropByLevel is off for both, so a starred boss still yields a single
		// copy of each.
		bossAsmodeus.Drops["KnifeViper_TW"].Amount = new Range(1, 1);
		bossAsmodeus.Drops["KnifeViper_TW"].DropChance = 6f;
		bossAsmodeus.Drops["KnifeViper_TW"].MultiplyDropByLevel = false;
		bossAsmodeus.Drops["TrophyAsmodeus_TW"].Amount = new Range(1, 1);
		bossAsmodeus.Drops["TrophyAsmodeus_TW"].DropChance = 100f;
		bossAsmodeus.Drops["TrophyAsmodeus_TW"].MultiplyDropByLevel = false;
		
		// Attack items pass true as the third argument. Ragdolls, projectiles and most effects are
		// registered without it.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossAsmodeus_Bite",true); //attack bite
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossAsmodeus_BiteJump",true); //attack bite jump
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossAsmodeus_SpitAttack",true); //attack spit
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossAsmodeusRagdoll_TW");
		PrefabManager.RegisterPrefab("monsters", "BossAsmodeus_poisonexplosion_TW");
		PrefabManager.RegisterPrefab("monsters", "BossAsmodeus_projectile_TW");

		// fox

		Creature fox = new("monsters", "Fox_TW")
		{
			CanBeTamed = true,
			FoodItems = "NeckTail, BearSteak_TW, FishRaw, DeerMeat, RawMeat"
		};
		// Each fox drops exactly one meat and one pelt at chance 100. These two keep
		// MultiplyDropByLevel at its default, while the trophy turns it off.
		fox.Drops["FoxMeat_TW"].Amount = new Range(1, 1);
		fox.Drops["FoxMeat_TW"].DropChance = 100f;
		fox.Drops["FoxPelt_TW"].Amount = new Range(1, 1);
		fox.Drops["FoxPelt_TW"].DropChance = 100f;
		// Only the chance is set for the fox trophy, so its Amount is whatever the drop entry
		// already holds.
		fox.Drops["TrophyFox_TW"].DropChance = 22f;
		fox.Drops["TrophyFox_TW"].MultiplyDropByLevel = false;

		// Daytime spawner that checks every 600 with chance 16. It allows one fox at a time,
		// always without stars.
		Creature.Spawner foxSpawn = new(fox)
		{
			Biome = Heightmap.Biome.Meadows,
			SpecificSpawnTime = SpawnTime.Day,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 600,
			SpawnChance = 16f,
			CanHaveStars = false,
			Maximum = 1
		};

		// A second spawner for the same fox covers night with chance 20 and stars allowed. Starred
		// foxes can therefore come only from this night spawner.
		Creature.Spawner starfoxSpawn = new(fox)
		{
			Biome = Heightmap.Biome.Meadows,
			SpecificSpawnTime = SpawnTime.Night,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 600,
			SpawnChance = 20f,
			CanHaveStars = true,
			Maximum = 1
		};
		// The fox's two attack items use true, and its ragdoll is registered without the flag.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_fox_attack1", true); //attack1
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_fox_attack2", true); //attack2
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemFoxRagdoll_TW");

		// The cub is created without spawners or food settings in this file.
		Creature foxcub = new("monsters", "FoxCub_TW");

		// A zero chance on the cub's Wood entry removes wood from what it yields. The same line is
		// used for the Razorback and Black bear cubs and the Prowler cub.
		foxcub.Drops["Wood"].DropChance = 0f;

		// hog

		Creature hog = new("monsters", "Razorback_TW")
		{
			CanBeTamed = true,
			FoodItems = "Turnip, Carrot, Onion, Mushroom, Raspberry, Blueberries, MushroomYellow, RawMeat"
		};
		// Hog drops: raw meat at 90, one leather at 100, 1 to 2 tusks at 70, and the trophy at 18
		// with level scaling off.
		hog.Drops["RawMeat"].Amount = new Range(1, 1);
		hog.Drops["RawMeat"].DropChance = 90f;
		hog.Drops["RazorbackLeather_TW"].Amount = new Range(1, 1);
		hog.Drops["RazorbackLeather_TW"].DropChance = 100f;
		hog.Drops["RazorbackTusk_TW"].Amount = new Range(1, 2);
		hog.Drops["RazorbackTusk_TW"].DropChance = 70f;
		hog.Drops["TrophyRazorback_TW"].Amount = new Range(1, 1);
		hog.Drops["TrophyRazorback_TW"].DropChance = 18f;
		hog.Drops["TrophyRazorback_TW"].MultiplyDropByLevel = false;

		// A single spawner with no time of day or star setting, so both keep their defaults. It
		// spawns groups of 1 to 2 in the Black Forest with at most 2 present, checking every 750
		// at chance 18.
		Creature.Spawner hogSpawn = new(hog)
		{
			Biome = Heightmap.Biome.BlackForest,
			GroupSize = new Range(1, 2),
			CheckSpawnInterval = 750,
			SpawnChance = 18f,
			Maximum = 2
		};
		// Three attack items for the hog (base, charge, jump), all flagged true.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_hog_base_attack", true); //attack base
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_hog_charge_attack", true); //attack charge
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_hog_jump_attack", true); //attack jump
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemRazorbackRagdoll_TW");

		Creature hogcub = new("monsters", "RazorbackPiggy_TW");
		hogcub.Drops["Wood"].DropChance = 0f;

		// bear

		Creature bear = new("monsters", "BlackBear_TW")
		{
			CanBeTamed = true,
			FoodItems = "RawMeat, Raspberry, MushroomYellow, DeerMeat, Blueberries, Mushroom, Entrails, Honey, FoxMeat_TW, FishRaw"
		};
		// The Black bear always drops one pelt, a steak at 70, and its trophy at 22 without level
		// scaling. BearSteak_TW is the same item that the rack tables and jerky use.
		bear.Drops["BlackBearPelt_TW"].Amount = new Range(1, 1);
		bear.Drops["BlackBearPelt_TW"].DropChance = 100f;
		bear.Drops["BearSteak_TW"].Amount = new Range(1, 1);
		bear.Drops["BearSteak_TW"].DropChance = 70f;
		bear.Drops["TrophyBlackBear_TW"].Amount = new Range(1, 1);
		bear.Drops["TrophyBlackBear_TW"].DropChance = 22f;
		bear.Drops["TrophyBlackBear_TW"].MultiplyDropByLevel = false;

		// Unlike the fox, neither bear spawner sets a time of day, so both run around the clock.
		// The starless one uses chance 10 and the starred one 14, each checking every 800 with at
		// most one bear.
		Creature.Spawner bearSpawn = new(bear)
		{
			Biome = Heightmap.Biome.BlackForest,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 800,
			SpawnChance = 10f,
			CanHaveStars = false,
			Maximum = 1
		};

		Creature.Spawner starbearSpawn = new(bear)
		{
			Biome = Heightmap.Biome.BlackForest,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 800,
			SpawnChance = 14f,
			CanHaveStars = true,
			Maximum = 1
		};
		
		// Five attack items for the Black bear, all registered with true.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBlackBear_attack1",true); //attack 1
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBlackBear_attack2",true); //attack 2
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBlackBear_attack3",true); //attack 3
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBlackBear_attack4",true); //attack 4
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBlackBear_attack5",true); //attack 5
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBlackBearRagdoll_TW");

		Creature bearcub = new("monsters", "BlackBearCub_TW");

		bearcub.Drops["Wood"].DropChance = 0f;

		// svalt

		Creature svalt = new("monsters", "BossSvalt_TW");
		// Svalt follows the Asmodeus boss pattern, with the axe at chance 7 instead of 6.
		svalt.Drops["DualAxeDemonic_TW"].Amount = new Range(1, 1);
		svalt.Drops["DualAxeDemonic_TW"].DropChance = 7f;
		svalt.Drops["DualAxeDemonic_TW"].MultiplyDropByLevel = false;
		svalt.Drops["TrophySvalt_TW"].Amount = new Range(1, 1);
		svalt.Drops["TrophySvalt_TW"].DropChance = 100f;
		svalt.Drops["TrophySvalt_TW"].MultiplyDropByLevel = false;

		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_antlerattack",true); //attack antler
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_bite",true); //attack bite
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_attackslap",true); //attack slap
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_bitegrab",true); //attack grab
		// The summon counts as an attack item and uses true. The summon projectile and the
		// skeleton it relates to are plain registrations.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_Summon",true); //summon
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_SummonProjectile");
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_Summon_Skeleton");
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_taunt",true); //taunt
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossSvalt_ragdoll_TW");

		// ---------

		PrefabManager.RegisterPrefab("monsters", "sfx_summon_svalt_TW", false);
		// Svalt, summon and door sounds are passed false explicitly. Most other sounds in Awake
		// omit the argument.
		PrefabManager.RegisterPrefab("monsters", "sfx_wendigo_alerted_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_wendigo_attack_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_wendigo_dead_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_wendigo_hit_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_wendigo_idle_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_wendigo_summon_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_wendigo_taunt_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_svaltdoor_close_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_svaltdoor_open_TW", false);

		// burninghunger

		Creature burninghunger = new("monsters", "BurningHunger_TW");

		// spells

		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBurningHungerSpell",true); //fireball
		// Burning Hunger gets no drops or spawners here, only its spells, projectiles and effects.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBurningHungerNova",true); //fire reflection
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBurningHungerAOE");

		// projectiles and aoes

		PrefabManager.RegisterPrefab("monsters", "BurningHunger_fireburn_AOE_TW");
		// Projectile and AOE prefabs are registered without the flag, unlike the two spell items
		// above them.
		PrefabManager.RegisterPrefab("monsters", "BurningHunger_projectile_fireball_TW");

		// vfx

		PrefabManager.RegisterPrefab("monsters", "fx_burninghands_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_burninghungerspawn_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_burninghunger_fireball_expl_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_summonfire_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_firenova_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_skeleton_big_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_skeleton_hit_TW");

		// sfx
		PrefabManager.RegisterPrefab("monsters", "sfx_burninghunger_dead_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_burninghunger_hit_TW");

		// ancient shaman

		Creature gdancientshaman = new("monsters", "GDAncientShaman_TW");
		// The root spawn is registered as its own creature next to the shaman. Neither gets drops
		// or spawners in this file.
		Creature gdancientshaman_root = new("monsters", "GDAncientShaman_rootspawn_TW");

		// spells
		
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemRoot_SlapAttack",true); // slap
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemRoot_RockThrow",true); // rock
		// The summon projectile is a plain registration, while the slap, rock, root shot, summon
		// and attack slap items use true.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemGDAncientShaman_SummonProjectile");
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemGDAncientShaman_rootshoot",true); // root
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemGDAncientShaman_summonroot",true); // summon
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemGDAncientShaman_attackslap",true); // attack slap
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemGDAncientShaman_rootprojectile");
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemGDAncientShaman_rootspawn");
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemGDAncientShaman_ragdoll");
		

		// declaration of vfx
		PrefabManager.RegisterPrefab("monsters", "vfx_GDancientshaman_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_GDAncientshaman_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_ancientshaman_rootspawn_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_GDAncientShaman_spawnroot_TM");
		PrefabManager.RegisterPrefab("monsters", "vfx_root_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_root_projectile_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_root_dead_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_rootspawn_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_root_projectile_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_root_trail_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_root_attack_TW");

		// projectiles
		
		PrefabManager.RegisterPrefab("monsters", "Root_projectile_TW");
		// ---------------------------------------------

		// rottenelk

		Creature rottenelk = new("monsters", "RottingElk_TW")
		{
			RequiredAltitude = new Range(-1000f, 5f)
		};
		// The Rotting elk is limited to altitude -1000 to 5 by the setting above. It drops a pelt
		// at 100, Guck at 30, RottingElkMeat_TW at 25, and the trophy at 18 with no level scaling.
		rottenelk.Drops["RottenPelt_TW"].Amount = new Range(1, 1);
		rottenelk.Drops["RottenPelt_TW"].DropChance = 100f;
		rottenelk.Drops["Guck"].Amount = new Range(1, 1);
		rottenelk.Drops["Guck"].DropChance = 30f;
		rottenelk.Drops["RottingElkMeat_TW"].Amount = new Range(1, 1);
		rottenelk.Drops["RottingElkMeat_TW"].DropChance = 25f;
		rottenelk.Drops["TrophyRottingElk_TW"].Amount = new Range(1, 1);
		rottenelk.Drops["TrophyRottingElk_TW"].DropChance = 18f;
		rottenelk.Drops["TrophyRottingElk_TW"].MultiplyDropByLevel = false;

		// A single Swamp spawner at chance 25 every 800, with at most one present and no time or
		// star setting.
		Creature.Spawner rottenelkSpawn = new(rottenelk)
		{
			Biome = Heightmap.Biome.Swamp,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 800,
			SpawnChance = 25f,
			Maximum = 1
		};
		
		// These three attack items pass false, whereas the other creatures' attack items in Awake
		// pass true.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemElk_attack1", false); //attack 1
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemElk_attack2", false); //attack 2
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemElk_attack3", false); //attack 3
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemRottingElk_ragdoll_TW");

		// crawler

		Creature crawler = new("monsters", "Crawler_TW")
		{
			RequiredAltitude = new Range(0f, 100f)
		};
		// Crawler drops are Guck at 100, WitheredBone at 45, and the trophy at 30. Its altitude
		// range of 0 to 100 comes from the setting above.
		crawler.Drops["WitheredBone"].Amount = new Range(1, 1);
		crawler.Drops["WitheredBone"].DropChance = 45f;
		crawler.Drops["Guck"].Amount = new Range(1, 1);
		crawler.Drops["Guck"].DropChance = 100f;
		crawler.Drops["TrophyCrawler_TW"].Amount = new Range(1, 1);
		crawler.Drops["TrophyCrawler_TW"].DropChance = 30f;
		crawler.Drops["TrophyCrawler_TW"].MultiplyDropByLevel = false;

		// Daytime starless spawner at chance 8. The night spawner below allows stars at chance 18,
		// and both check every 900.
		Creature.Spawner crawlerSpawn = new(crawler)
		{
			Biome = Heightmap.Biome.Swamp,
			SpecificSpawnTime = SpawnTime.Day,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 900,
			SpawnChance = 8f,
			CanHaveStars = false,
			Maximum = 1
		};

		Creature.Spawner starcrawlerSpawn = new(crawler)
		{
			Biome = Heightmap.Biome.Swamp,
			SpecificSpawnTime = SpawnTime.Night,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 900,
			SpawnChance = 18f,
			CanHaveStars = true,
			Maximum = 1
		};
		
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemCrawler_Bite",true); //attack 1
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemCrawler_BiteForward",true); //attack 2
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemCrawler_BiteJump",true); //attack 3
		// The spit attack pairs with Crawler_projectile_TW and fx_crawler_spithit_TW, which are
		// registered just below.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemCrawler_SpitAttack",true); //attack spit
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemCrawler_Taunt");
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemCrawlerRagdoll_TW");
		
		// declare some vfx
		PrefabManager.RegisterPrefab("monsters", "fx_crawler_spithit_TW");
		
		PrefabManager.RegisterPrefab("monsters", "Crawler_projectile_TW");

		// vrykolathas
		Creature vrykolathas = new("monsters", "BossVrykolathas_TW");
		// Two weapons at chance 6 each, set as separate drop entries, plus the trophy at 100. All
		// three ignore level.
		vrykolathas.Drops["ScytheVampiric_TW"].Amount = new Range(1, 1);
		vrykolathas.Drops["ScytheVampiric_TW"].DropChance = 6f;
		vrykolathas.Drops["ScytheVampiric_TW"].MultiplyDropByLevel = false;
		vrykolathas.Drops["DualScytheBloodthirst_TW"].Amount = new Range(1, 1);
		vrykolathas.Drops["DualScytheBloodthirst_TW"].DropChance = 6f;
		vrykolathas.Drops["DualScytheBloodthirst_TW"].MultiplyDropByLevel = false;
		vrykolathas.Drops["TrophyVrykolathas_TW"].Amount = new Range(1, 1);
		vrykolathas.Drops["TrophyVrykolathas_TW"].DropChance = 100f;
		vrykolathas.Drops["TrophyVrykolathas_TW"].MultiplyDropByLevel = false;

		PrefabManager.RegisterPrefab("monsters", "vfx_summonlich_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_lich_dead_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_projectilecast_lich_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_corpseexplode_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_corpserain_TW");

		PrefabManager.RegisterPrefab("monsters", "BossVrykolathas_projectile_TW");
		PrefabManager.RegisterPrefab("monsters", "projectileAOE_lichboss_TW");
		PrefabManager.RegisterPrefab("monsters", "spawn_corpses_TW");

		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossVrykolathas_SummonProjectile");
		// The cast, corpse rain, slap and summon items use true, and the summon projectile does
		// not.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossVrykolathas_CastSpell",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossVrykolathas_CorpseRain",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossVrykolathas_SlapAttack",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossVrykolathas_Summon",true);
		
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_cast_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_corpserain_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_dead_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_poisonhit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lich_summon_TW");

		// damned one
		
		Creature damnedone = new("monsters", "DamnedOne_TW");

		// declaration of vfx
		PrefabManager.RegisterPrefab("monsters", "fx_damnedonespawn_TW");

		// projectiles

		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_DamnedOnePuke_projectile");

		// spells

		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBossDamnedSummon_puke",true);

		// declaration of vfx
		PrefabManager.RegisterPrefab("monsters", "sfx_DraugrPuke_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_DraugrPuke_TW");

		// The Damned One is the only creature in Awake that is registered with MaterialReplacer,
		// for the CustomCreature shader type.
		MaterialReplacer.RegisterGameObjectForShaderSwap(damnedone.Prefab, MaterialReplacer.ShaderType.CustomCreature);

		// wraith

		Creature wraith = new("monsters", "HelWraith_TW");
		// Chain keeps MultiplyDropByLevel on, unlike every trophy in Awake, so its drop count
		// follows the wraith's level. No spawner is created for the wraith here.
		wraith.Drops["Chain"].Amount = new Range(1, 1);
		wraith.Drops["Chain"].DropChance = 100f;
		wraith.Drops["Chain"].MultiplyDropByLevel = true;
		wraith.Drops["TrophyWraith"].Amount = new Range(1, 1);
		wraith.Drops["TrophyWraith"].DropChance = 24f;
		wraith.Drops["TrophyWraith"].MultiplyDropByLevel = false;

		PrefabManager.RegisterPrefab("monsters", "HelWraith_projectile_TW");
		PrefabManager.RegisterPrefab("monsters", "poisoncloud_projectile_TW");

		PrefabManager.RegisterPrefab("monsters", "vfx_wraith_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_wraith_hit_TW");

		// Cast, slam and slap attack items for the wraith, all with true.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemHelWraith_CastSpell",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemHelWraith_Slam",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemHelWraith_Slap",true);

		PrefabManager.RegisterPrefab("monsters", "sfx_wraith_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wraith_attack_hitTW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wraith_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wraith_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wraith_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wraith_idle_TW");

		// golem

		Creature golem = new("monsters", "ObsidianGolem_TW")
		{
			RequiredAltitude = new Range(100f, 1000f)
		};
		// Obsidian drops 4 to 10 at chance 100. The trophy is at 25 without level scaling, and the
		// golem's altitude is limited to 100 to 1000.
		golem.Drops["Obsidian"].Amount = new Range(4, 10);
		golem.Drops["Obsidian"].DropChance = 100f;
		golem.Drops["TrophyObsidianGolem_TW"].Amount = new Range(1, 1);
		golem.Drops["TrophyObsidianGolem_TW"].DropChance = 25f;
		golem.Drops["TrophyObsidianGolem_TW"].MultiplyDropByLevel = false;

		// A single Mountain spawner at chance 10 every 900, with at most one present.
		Creature.Spawner golemSpawn = new(golem)
		{
			Biome = Heightmap.Biome.Mountain,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 900,
			SpawnChance = 10f,
			Maximum = 1
		};
		
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemObsidianGolemRagdoll_TW");
		// The clubs, hat and spikes are registered with true, like the attack items that follow.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_ObsidianGolem_clubs",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_ObsidianGolem_hat",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_ObsidianGolem_spikes",true);
		
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_obsidiangolem_attack_left_groundslam",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_obsidiangolem_attack_spike",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_obsidiangolem_attack_spikesweep",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_obsidiangolem_attack_doublesmash",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_obsidiangolem_throw",true);
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_ObsidianGolem_throw_projectile");
		PrefabManager.RegisterPrefab("monsters", "vfx_obsidiangolem_death_TW");

		// bear

		Creature grizzlybear = new("monsters", "GrizzlyBear_TW")
		{
			CanBeTamed = true,
			FoodItems =
				"Entrails, Blueberries, Turnip, WolfMeat, DeerMeat, Honey, FoxMeat_TW, FishRaw",
			RequiredAltitude = new Range(75f, 1000f)
		};
		// Grizzly drops are a pelt at 90, 1 to 2 BearSteak_TW at 70, and the trophy at 20. Its
		// altitude range is 75 to 1000, set above.
		grizzlybear.Drops["GrizzlyBearPelt_TW"].Amount = new Range(1, 1);
		grizzlybear.Drops["GrizzlyBearPelt_TW"].DropChance = 90f;
		grizzlybear.Drops["BearSteak_TW"].Amount = new Range(1, 2);
		grizzlybear.Drops["BearSteak_TW"].DropChance = 70f;
		grizzlybear.Drops["TrophyGrizzlyBear_TW"].Amount = new Range(1, 1);
		grizzlybear.Drops["TrophyGrizzlyBear_TW"].DropChance = 20f;
		grizzlybear.Drops["TrophyGrizzlyBear_TW"].MultiplyDropByLevel = false;

		// A Mountain pair like the Black bear's, with no time of day: starless at 15 and starred
		// at 19, each every 900.
		Creature.Spawner grizzlyBearSpawn = new(grizzlybear)
		{
			Biome = Heightmap.Biome.Mountain,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 900,
			SpawnChance = 15f,
			CanHaveStars = false,
			Maximum = 1
		};

		Creature.Spawner starGrizzlyBearSpawn = new(grizzlybear)
		{
			Biome = Heightmap.Biome.Mountain,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 900,
			SpawnChance = 19f,
			CanHaveStars = true,
			Maximum = 1
		};
		
		// Five attacks and a taunt for the grizzly, all with true.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBear_attack1",true); //attack 1
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBear_attack2",true); //attack 2
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBear_attack3",true); //attack 3
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBear_attack4",true); //attack 4
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBear_attack5",true); //attack 5
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBear_taunt",true); //taunt
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemBearRagdoll_TW");

		Creature grizzlybearcub = new("monsters", "GrizzlyBearCub_TW");

		// prowler

		Creature prowler = new("monsters", "Prowler_TW")
		{
			CanBeTamed = true,
			FoodItems = "LoxMeat, WolfMeat, BearSteak_TW, DeerMeat, HareMeat, BugMeat, RawMeat, FishRaw, FoxMeat_TW"
		};
		// Prowler drops are 1 to 2 fangs at 90, LoxBone_TW at 25, and the trophy at 22 without
		// level scaling.
		prowler.Drops["ProwlerFang_TW"].Amount = new Range(1, 2);
		prowler.Drops["ProwlerFang_TW"].DropChance = 90f;
		prowler.Drops["LoxBone_TW"].Amount = new Range(1, 1);
		prowler.Drops["LoxBone_TW"].DropChance = 25f;
		prowler.Drops["TrophyProwler_TW"].Amount = new Range(1, 1);
		prowler.Drops["TrophyProwler_TW"].DropChance = 22f;
		prowler.Drops["TrophyProwler_TW"].MultiplyDropByLevel = false;

		// A Plains day and night pair like the fox's: starless by day at chance 8 and starred by
		// night at 16, both every 1100 with at most one present.
		Creature.Spawner prowlerSpawn = new(prowler)
		{
			Biome = Heightmap.Biome.Plains,
			SpecificSpawnTime = SpawnTime.Day,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 1100,
			SpawnChance = 8f,
			CanHaveStars = false,
			Maximum = 1
		};

		Creature.Spawner starprowlerSpawn = new(prowler)
		{
			Biome = Heightmap.Biome.Plains,
			SpecificSpawnTime = SpawnTime.Night,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 1100,
			SpawnChance = 16f,
			CanHaveStars = true,
			Maximum = 1
		};
		
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemProwler_attack1",true); //attack 1
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemProwler_attack2",true); //attack 2
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemProwler_attack3",true); //attack 3
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemProwler_taunt",true); //taunt
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItemProwlerRagdoll_TW");
		Creature prowlercub = new("monsters", "ProwlerCub_TW");


		// The Prowler cub also gets a zero Wood chance. Its four sounds below are passed false.
		prowlercub.Drops["Wood"].DropChance = 0f;
		
		PrefabManager.RegisterPrefab("monsters", "sfx_prowlercub_alerted_TW",false);
		PrefabManager.RegisterPrefab("monsters", "sfx_prowlercub_death_TW",false);
		PrefabManager.RegisterPrefab("monsters", "sfx_prowlercub_hit_TW",false);
		PrefabManager.RegisterPrefab("monsters", "sfx_prowlercub_idle_TW",false);

		// shark

		Creature shark = new("monsters", "Shark_TW")
		{
			RequiredAltitude = new Range(-500f, 0f)
		};
		// Shark drops are 2 to 6 meat at 100, 2 to 4 fins at 75, and the trophy at 22.
		// RequiredAltitude -500 to 0 is set above.
		shark.Drops["SharkMeat_TW"].Amount = new Range(2, 6);
		shark.Drops["SharkMeat_TW"].DropChance = 100f;
		shark.Drops["SharkFin_TW"].Amount = new Range(2, 4);
		shark.Drops["SharkFin_TW"].DropChance = 75f;
		shark.Drops["TrophyShark_TW"].Amount = new Range(1, 1);
		shark.Drops["TrophyShark_TW"].DropChance = 22f;
		shark.Drops["TrophyShark_TW"].MultiplyDropByLevel = false;

		// An Ocean spawner limited to 3500 to 7500 from the world centre. Its 2000 interval and
		// chance 1 make it the slowest and least likely spawner in Awake.
		Creature.Spawner sharkSpawn = new(shark)
		{
			SpawnDistanceFromCenter = new Range(3500f, 7500f),
			Biome = Heightmap.Biome.Ocean,
			GroupSize = new Range(1, 1),
			CheckSpawnInterval = 2000,
			SpawnChance = 1f,
			Maximum = 1
		};
		
		// Bite and jump bite attack items for the shark, both with true.
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_sharkbite_TW",true); //attack bite
		PrefabManager.RegisterPrefab("monsters", "TMMonsterItem_sharkjumpbite_TW",true); //attack jumpbite
		
		PrefabManager.RegisterPrefab("monsters", "vfx_shark_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_shark_attack_TW");

		// The shark trophy, meat and fin items are created here, after the shark's drop table has
		// already named them.
		new Item("monsters", "TrophyShark_TW");
		
		Item rawSharkMeat = new("monsters", "SharkMeat_TW");
		Item cookedSharkMeat = new("monsters", "CookedSharkMeat_TW");
		// Shark meat goes only into racks, not into the fast rack tables used for fox and bear
		// meat.
		racks.Add(rawSharkMeat.Prefab, cookedSharkMeat.Prefab);
		new Item("monsters", "SharkFin_TW");


		// Cauldron level 5: 1 SharkMeat_TW, 2 SharkFin_TW and 3 Cloudberry give 2 soups. This soup
		// and CookedSharkMeat_TW are the two names the consume patch below handles.
		Item sharkFinSoup = new("monsters", "SharkFinSoup_TW")
		{
			Crafting = { { CraftingTable.Cauldron, 5 } },
			RequiredItems = { { "SharkMeat_TW", 1 }, { "SharkFin_TW", 2 }, { "Cloudberry", 3 } },
			CraftAmount = 2
		};

		// boss stuff
		PrefabManager.RegisterPrefab("monsters", "dig_monsterattack_TW");
		// Shared boss effects (spawn, prespawn, offering and door visuals). Their sound
		// counterparts pass false.
		PrefabManager.RegisterPrefab("monsters", "vfx_doorSythrak_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_offering_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_offeringSythrak_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_prespawn_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_spawn_large_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_spawn_small_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_spawn_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_offering_sythrak_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_offering_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_prespawn_TW", false);
		PrefabManager.RegisterPrefab("monsters", "sfx_spawn_TW", false);

		// bossstone

		PrefabManager.RegisterPrefab("monsters", "vfx_glacier_rock_destroyed_TM", false);
		// Boss stone activation and attachment effects for player and stone.
		PrefabManager.RegisterPrefab("monsters", "fx_bossstone_activate_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_bossstone_attach_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_GP_Player_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_GP_Stone_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bossstone_attach_done_TW");

		// ---------------------------------------------

		// monstrum

		PrefabManager.RegisterPrefab("monsters", "vfx_corpse_destruction_small_TW");
		// A long list of shared effect and sound prefabs follows, grouped under creature comments.
		// From here to the end of Awake, each call passes only the bundle and prefab name.
		PrefabManager.RegisterPrefab("monsters", "vfx_corpse_destruction_medium_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_water_surface_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_HitSparks_monster_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_boar_birth_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_creature_soothed_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_FireballHit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_insect_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_insect_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_ice_destroyed_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_troll_footstep_water_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_troll_groundslam_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_troll_rock_destroyed_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_wolf_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_wolf_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_boar_love_TW");

		// hog
		PrefabManager.RegisterPrefab("monsters", "vfx_hog_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_hog_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_deer_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_deer_death_TW");

		// giant
		PrefabManager.RegisterPrefab("monsters", "vfx_stonegolem_attack_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_stonegolem_footstep_snow_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_stonegolem_footstep_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_stonegolem_hurt_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_stonegolem_wakeup_TW");

		// fenring
		PrefabManager.RegisterPrefab("monsters", "vfx_fenring_cultist_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_fenring_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_fenring_hurt_TW");

		// fenring_cave_arctic
		PrefabManager.RegisterPrefab("monsters", "vfx_arcticlox_groundslam_TW");

		// lox
		PrefabManager.RegisterPrefab("monsters", "vfx_lox_love_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_lox_soothed_TW");

		// serpent
		PrefabManager.RegisterPrefab("monsters", "vfx_serpent_attack_trigger_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_serpent_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_serpent_hurt_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_serpent_ice_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_serpent_watersurface_TW");

		// boss jotunn
		PrefabManager.RegisterPrefab("monsters", "vfx_jotunnbrute_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_jotunnbrute_hit_TW");

		// neck
		PrefabManager.RegisterPrefab("monsters", "vfx_neck_death_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_neck_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_demon_groundslam_TW");

		// elk
		PrefabManager.RegisterPrefab("monsters", "vfx_elk_death_TW");

		// Fx generic placeholders
		PrefabManager.RegisterPrefab("monsters", "vfx_monster_hurt_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_troll_aoeslam_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_RockHit_TM");
		PrefabManager.RegisterPrefab("monsters", "vfx_pickable_pick_TM");
		PrefabManager.RegisterPrefab("monsters", "vfx_small_groundslam_TM");

		PrefabManager.RegisterPrefab("monsters", "vfx_arcticgolem_slam_TW");
		PrefabManager.RegisterPrefab("monsters", "vfx_offeringThunder_TW");

		PrefabManager.RegisterPrefab("monsters", "sfx_pickable_pick_TM");

		// monstrum
		PrefabManager.RegisterPrefab("monsters", "sfx_greydwarf_hit_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_footstep_swim_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_footstep_sneak_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_Puke_female_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_Puke_male_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_troll_rock_destroyed_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_creature_consume_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_flamethrower_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_footstep_water_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_greydwarf_shaman_heal_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_imp_fireball_explode_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_troll_footstep_water_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wolf_attack_hit_TW");

		// boar

		PrefabManager.RegisterPrefab("monsters", "sfx_boar_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_boar_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_boar_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_boar_idle_TW");

		// hog

		PrefabManager.RegisterPrefab("monsters", "sfx_hog_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_hog_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_hog_birth_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_hog_charge_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_hog_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_hog_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_hog_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_hog_love_TW");

		// elk

		PrefabManager.RegisterPrefab("monsters", "sfx_elk_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_elk_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_elk_idle_TW");

		// giant

		PrefabManager.RegisterPrefab("monsters", "sfx_golem_throw_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_attack_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_attack_wosh_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_footstep_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_hurt_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_primary_start_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_second_start_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_spikeattack_trailon_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_stonegolem_wakeup_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_golem_stonethrow_TW");

		// bear

		PrefabManager.RegisterPrefab("monsters", "sfx_bear_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_attack1_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_attack2_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_birth_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_clawattack1_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_clawattack2_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_idleroar_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_idleroar_lowvolume_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bear_love_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_beardeath_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bearroar_TW");

		// cub

		PrefabManager.RegisterPrefab("monsters", "sfx_bearcub_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bearcub_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bearcub_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_bearcub_idle_TW");

		// fenring

		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_fireclaw_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_claw_start_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_claw_trailstart_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_claw_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_arcticfenring_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_arcticfenring_howl_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_jump_start_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_jump_trailstart_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fenring_jump_trigger_TW");

		// wolf

		PrefabManager.RegisterPrefab("monsters", "sfx_arcticwolf_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_arcticwolf_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_arcticwolf_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_arcticwolf_howl_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_arcticwolf_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_arcticwolf_love_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wolf_birth_TW");

		// cub

		PrefabManager.RegisterPrefab("monsters", "sfx_wolfcub_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wolfcub_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_wolfcub_hit_TW");

		// lox

		PrefabManager.RegisterPrefab("monsters", "sfx_arcticlox_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lox_attack_bite_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lox_attack_stomp_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lox_breath_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_lox_shout_TW");

		// loxcalf

		PrefabManager.RegisterPrefab("monsters", "sfx_loxcalf_alerted_TW");

		// jotunn

		PrefabManager.RegisterPrefab("monsters", "sfx_biggolem_stomp_TW");

		// ashland_dragon_cold

		PrefabManager.RegisterPrefab("monsters", "sfx_dragon_coldball_explode_TW");

		// skeleton

		PrefabManager.RegisterPrefab("monsters", "sfx_skeleton_alerted_TW");

		// drake

		PrefabManager.RegisterPrefab("monsters", "sfx_ashendrake_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_ashendrake_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_ashendrake_hurt_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_ashendrake_idle_TW");

		// serpent

		PrefabManager.RegisterPrefab("monsters", "sfx_serpent_attack_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_serpent_attack_trigger_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_serpent_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_serpent_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_serpent_hurt_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_serpent_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_serpent_taunt_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_serpent_alerted_TW");

		// fox

		PrefabManager.RegisterPrefab("monsters", "sfx_fox_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fox_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fox_birth_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fox_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fox_growl_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fox_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fox_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_fox_love_TW");

		// fox cub

		PrefabManager.RegisterPrefab("monsters", "sfx_foxcub_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_foxcub_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_foxcub_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_foxcub_idle_TW");
		
		// These calls are all alike, so any prefab the bundle lacks would surface in ItemManager's
		// registration, not here.
		PrefabManager.RegisterPrefab("monsters", "sfx_elk_attack_TW");
		
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_attackpunch_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_death_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_idleroar_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_taunt_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_love_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_prowler_birth_TW");

		// crawler

		PrefabManager.RegisterPrefab("monsters", "sfx_crawler_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_crawler_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_crawler_dead_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_crawler_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_crawler_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_crawler_spitattack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_crawler_taunt_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_viper_alerted_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_viper_attack_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_viper_dead_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_viper_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_viper_idle_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_viper_spitattack_TW");

		// drake

		PrefabManager.RegisterPrefab("monsters", "sfx_drake_spit_launch_TW");

		// imp

		PrefabManager.RegisterPrefab("monsters", "sfx_imp_fireball_launch_TW");

		// the "real" monstrum

		PrefabManager.RegisterPrefab("monsters", "sfx_magic_iceblast_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_greydwarf_death_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_draugr_idle_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_draugr_hit_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_draugr_death_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_draugr_alerted_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_greydwarf_alerted_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_greydwarf_shaman_attack_TM");

		// greydwarf

		PrefabManager.RegisterPrefab("monsters", "sfx_greydwarf_attack_TM");
		PrefabManager.RegisterPrefab("monsters", "sfx_greydwarf_idle_TM");

		// dragon_cold

		PrefabManager.RegisterPrefab("monsters", "sfx_dragon_coldball_start_TW");
		PrefabManager.RegisterPrefab("monsters", "sfx_dragon_coldball_launch_TW");

		// magegathering
		PrefabManager.RegisterPrefab("monsters", "fx_frozenhands_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_lightninghands_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_lightninghands_long_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_deadspeak_TW");

		// placeholder

		PrefabManager.RegisterPrefab("monsters", "fx_prowler_pet_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_boar_footstep_walk_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_footstep_water_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_backstab_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_crit_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_Puke_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_footscorpid_jog_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_footstep_jog_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_footstep_mud_jog_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_footstep_mud_run_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_footstep_run_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_footstep_snow_jog_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_footstep_snow_run_TW");

		// beehive
		PrefabManager.RegisterPrefab("monsters", "fx_meteor_hit_TW");

		// creature
		PrefabManager.RegisterPrefab("monsters", "fx_creature_tamed_TW");

		// bear
		PrefabManager.RegisterPrefab("monsters", "fx_bear_pet_TW");

		// hog
		PrefabManager.RegisterPrefab("monsters", "fx_hog_pet_TW");


		// lox

		PrefabManager.RegisterPrefab("monsters", "fx_lox_death_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_lox_footstep_run_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_lox_footstep_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_lox_hit_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_lox_pet_TW");
		PrefabManager.RegisterPrefab("monsters", "fx_lox_tamed_TW");

		// loxcalf
		PrefabManager.RegisterPrefab("monsters", "fx_loxcalf_death_TW");

		// brute
		PrefabManager.RegisterPrefab("monsters", "fx_goblinbrute_groundslam_TW");

		// troll
		PrefabManager.RegisterPrefab("monsters", "fx_footstep_climb_TW");

		// bosses
		PrefabManager.RegisterPrefab("monsters", "eventzone_asmodeus_TW");
		// Event zone prefabs for two of the bosses. Nothing else in Awake refers to them.
		PrefabManager.RegisterPrefab("monsters", "eventzone_vrykolathas_TW");

		//dungeons
		PrefabManager.RegisterPrefab("monsters", "InteriorEnvironmentZoneForce_TW");
		
		// Crypt altar remains
		PrefabManager.RegisterPrefab("monsters", "Pickable_ForestCryptRemains_01_TW");
		// Four numbered crypt remains prefabs, registered the same way as the effects.
		PrefabManager.RegisterPrefab("monsters", "Pickable_ForestCryptRemains_02_TW");
		PrefabManager.RegisterPrefab("monsters", "Pickable_ForestCryptRemains_03_TW");
		PrefabManager.RegisterPrefab("monsters", "Pickable_ForestCryptRemains_04_TW");
		// Runs last, after all registration. If any earlier step throws, this line is never
		// reached and no patch in the assembly is applied.
		_harmony.PatchAll(Assembly.GetExecutingAssembly());
    }

    /// <summary>
    /// Runs after Awake, by which point the six Location objects the command names have been
    /// created.
    /// </summary>
    public void Start()
    {
		// The comma-separated list has to match the Location names from Awake exactly. A renamed
		// location would otherwise be left out of the upgrade.
		Upgrade.Register("monstrum", "Generates locations for Monstrum mod to your existing world", new []
		{ "locations_add AltarAsmodeus_TW,AltarVrykolathas_TW,AltarSvalt_TW,Vegvisir_location_Svalt_TW,Vegvisir_location_Asmodeus_TW,Vegvisir_location_Vrykolathas_TW, start force" });

	}


    
    /// <summary>
    /// Postfix on Player.CanConsumeItem. It can only change a false result to true, never the
    /// reverse, and only for the names in prefabNamesToCheck.
    /// </summary>
    [HarmonyPatch(typeof(Player), nameof(Player.CanConsumeItem))]
    private static class PlayerConsumeItemPatchMonstrum
    {
        /// <summary>
        /// Example: the player consumes CookedSharkMeat_TW while its effect is active. If the
        /// original check refused, this postfix removes that active effect and returns true, so the
        /// item can be consumed again.
        /// </summary>
        private static void Postfix(Player __instance, ItemDrop.ItemData item, ref bool __result)
        {
            // Guards the shared data and drop prefab before either is read. The prefab is needed
            // below to get the item name.
            if (item == null || item.m_shared == null) return;

            if (item.m_dropPrefab == null) return;

            // Leaves non-consumables alone. It also leaves food alone when CanEat says the player
            // cannot eat it, so that refusal stands.
            if ((item.m_shared.m_itemType != ItemDrop.ItemData.ItemType.Consumable) ||
                ((item.m_shared.m_food > 0.0 && !__instance.CanEat(item, true))))
                return;

            // Reduces the drop prefab to a plain name that can be compared with the set.
            string itemPrefabName = Utils.GetPrefabName(item.m_dropPrefab);

            // Unity's bool test on the StatusEffect is false for both null and destroyed objects,
            // so items without a consume effect skip the rest.
            if (item.m_shared.m_consumeStatusEffect)
            {
                StatusEffect addStatus = item.m_shared.m_consumeStatusEffect;

                // Matches either the exact effect, through the stable hash of its name, or any
                // active effect in the same category as the item's effect.
                if (__instance.m_seman.HaveStatusEffect(item.m_shared.m_consumeStatusEffect.name.GetStableHashCode()) ||
                    __instance.m_seman.HaveStatusEffectCategory(addStatus.m_category))
                {
                    if (prefabNamesToCheck.Contains(itemPrefabName))
                    {
                        // The removal happens inside the check itself, so it runs whenever the
                        // game asks CanConsumeItem about these items under these conditions,
                        // before the item is actually used.
                        __instance.m_seman.RemoveStatusEffect(addStatus, true);
                        // Overrides whatever the original method decided, but only for the two
                        // listed items.
                        __result = true;
                    }
                }
            }
        }

        /// <summary>
        /// Exact prefab names, compared case-sensitively with the default HashSet comparer.
        /// Renaming either item means updating this set.
        /// </summary>
        private static HashSet<string> prefabNamesToCheck = new HashSet<string>()
        {
            "CookedSharkMeat_TW",
            "SharkFinSoup_TW"
        };
    }
    
	/// <summary>
	/// Writes the current config values back to the .cfg when the plugin object is destroyed.
	/// </summary>
	private void OnDestroy() => Config.Save();


	/// <summary>
	/// FileSystemWatcher calls this on a thread-pool thread for every Changed, Created or Renamed
	/// event on the config file.
	/// </summary>
	private void ReadConfigValues(object sender, FileSystemEventArgs e)
	{
		DateTime now = DateTime.Now;
		// Ticks are 100-nanosecond units. _lastReloadTime starts at DateTime.MinValue, so the
		// first event with the file present always passes the time check.
		long elapsedTicks = now.Ticks - _lastReloadTime.Ticks;
		// Example: one save raises two Changed events 0.2 s apart. The first reloads; the second
		// sees 2,000,000 elapsed ticks, which is below RELOAD_DELAY's 10,000,000, and returns. A
		// missing file also returns without updating _lastReloadTime.
		if (!File.Exists(ConfigFileFullPath) || elapsedTicks < RELOAD_DELAY)
		{
			return;
		}

		try
		{
			MonstrumLogger.LogDebug("Attempting to reload configuration...");
			// Re-reads the file into the bound entries. Any exception is swallowed and only logged
			// as an error.
			Config.Reload();
		}
		catch
		{
			MonstrumLogger.LogError($"There was an issue loading {ConfigFileName}");
		}

		// Set even after a failed reload, so the next attempt also has to wait a full second.
		_lastReloadTime = now;
	}

	private DateTime _lastReloadTime;

	/// <summary>
	/// Assigned in Awake. The null! only suppresses the nullable warning until then.
	/// </summary>
	private FileSystemWatcher _watcher = null!;

	/// <summary>
	/// One second expressed in ticks, the minimum gap between two reloads.
	/// </summary>
	private const long RELOAD_DELAY = TimeSpan.TicksPerSecond;
	/// <summary>
	/// Assigned in Awake and then handed to ConfigSync as its locking entry.
	/// </summary>
	private static ConfigEntry<Toggle> _serverConfigLocked = null!;
    
}
