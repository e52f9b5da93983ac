/*
 * Checks the door component on the Svalt altar. A placed door starts open, with "opened" true in
 * its ZDO. Doors close eight seconds after Svalt spawns from an offering bowl and four seconds
 * after Svalt targets the player. They open eight seconds after Svalt's death, or once more than
 * 480 game seconds have passed since they closed. A door owned by another peer only shows its
 * stored state, and a destroyed door is skipped. Each test gets a fresh EnvMan and local player,
 * and Dispose destroys every object made and clears the queued coroutines and statics.
 */
using System;
using System.Collections.Generic;
using ItemManager;
using Monstrum;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests;

[Collection("game")]
public class SvaltDoorTests : IDisposable
{
	/// <summary>
	/// Every object made or placed goes here so Dispose can destroy it.
	/// </summary>
	private readonly List<GameObject> created = new();
	private readonly EnvMan env;
	private readonly Player player;

	public SvaltDoorTests(Game game)
	{
		env = Make("env").AddComponent<EnvMan>();
		// The game clock starts at 1000 seconds; the 480-second test counts from here.
		env.m_totalSeconds = 1000;
		player = Make("player").AddComponent<Player>();
		Player.m_localPlayer = player;
	}

	public void Dispose()
	{
		created.ForEach(Object.Destroy);
		Time.m_coroutines.Clear();
		Player.m_localPlayer = null;
		EnvMan.instance = null;
		ZNetView.m_initZDO = null;
	}

	private GameObject Make(string name) => new GameObject(name).With(created.Add);

	private GameObject Place(string prefab) =>
		Object.Instantiate(PrefabManager.RegisterAssetBundle("monsters").LoadAsset<GameObject>(prefab)).With(created.Add);

	/// <summary>The door of a newly placed Svalt altar.</summary>
	private GameObject Door() => Place("AltarSvalt_TW").transform.Find("SvaltBossDoor").gameObject;

	/// <summary>
	/// Reads whether the door's child "Open" is active; these tests treat an active "Open" as a
	/// closed door.
	/// </summary>
	private static bool Sealed(GameObject door) => door.transform.Find("Open").gameObject.activeSelf;
	private static ZDO Zdo(GameObject door) => door.GetComponent<ZNetView>().m_zdo;

	[Fact]
	public void APlacedDoorStartsOpen()
	{
		GameObject door = Door();
		Assert.False(Sealed(door));
		Assert.True(Zdo(door).GetBool("opened"));
	}

	[Fact]
	public void SvaltsSpawnClosesTheDoorsEightSecondsLater()
	{
		GameObject door = Door();
		OfferingBowl bowl = Make("bowl").AddComponent<OfferingBowl>();
		bowl.m_bossPrefab = PrefabManager.RegisterAssetBundle("monsters").LoadAsset<GameObject>("BossAsmodeus_TW");
		// Another boss's spawn leaves the doors open even ten seconds later.
		bowl.SpawnBoss();
		Time.Frame(10f);
		Assert.False(Sealed(door));

		bowl.m_bossPrefab = PrefabManager.RegisterAssetBundle("monsters").LoadAsset<GameObject>("BossSvalt_TW");
		bowl.SpawnBoss();
		// The clock moves after the spawn, and "lastTime" ends up as 1234, so the time is read
		// when the door closes, not when Svalt spawns.
		env.m_totalSeconds = 1234;
		// 7.9 s is still open and 8.1 s is closed, which pins the delay to eight seconds.
		Time.Frame(7.9f);
		Assert.False(Sealed(door));
		Time.Frame(0.2f);
		Assert.True(Sealed(door));
		Assert.False(Zdo(door).GetBool("opened"));
		Assert.Equal(1234, Zdo(door).GetInt("lastTime"));
	}

	[Fact]
	public void SvaltTargetingAPlayerClosesTheDoorsFourSecondsLater()
	{
		GameObject door = Door();
		MonsterAI svalt = Make("BossSvalt_TW(Clone)").AddComponent<MonsterAI>();
		// Neither Svalt aiming at a wolf nor a troll aiming at the player closes the doors.
		svalt.SetTarget(Make("Wolf(Clone)").AddComponent<Character>());
		Make("Troll(Clone)").AddComponent<MonsterAI>().SetTarget(player);
		Time.Frame(5f);
		Assert.False(Sealed(door));

		svalt.SetTarget(player);
		// 3.9 s is still open and 4.1 s is closed.
		Time.Frame(3.9f);
		Assert.False(Sealed(door));
		Time.Frame(0.2f);
		Assert.True(Sealed(door));
	}

	[Fact]
	public void SvaltsDeathOpensTheDoorsEightSecondsLater()
	{
		GameObject door = Door();
		// CloseALL closes the doors at once, before the death is even reported.
		SvaltStuff.SvaltDoorComponent.CloseALL();
		Make("BossSvalt_TW(Clone)").AddComponent<Character>().OnDeath();
		Time.Frame(7.9f);
		Assert.True(Sealed(door));
		Time.Frame(0.2f);
		Assert.False(Sealed(door));
		Assert.True(Zdo(door).GetBool("opened"));
	}

	[Fact]
	public void WithoutALocalPlayerSvaltStillSpawnsAndDiesAndTheDoorsStay()
	{
		GameObject door = Door();
		Player.m_localPlayer = null;
		OfferingBowl bowl = Make("bowl").AddComponent<OfferingBowl>();
		bowl.m_bossPrefab = PrefabManager.RegisterAssetBundle("monsters").LoadAsset<GameObject>("BossSvalt_TW");
		bowl.SpawnBoss();
		Character svalt = Make("BossSvalt_TW(Clone)").AddComponent<Character>();
		svalt.OnDeath();
		Time.Frame(10f);
		// Svalt's object is destroyed after its death even without a local player, and the door
		// stays open.
		Assert.True(svalt == null);
		Assert.False(Sealed(door));
	}

	[Fact]
	public void AClosedDoorOpensOnlyAfterMoreThan480GameSeconds()
	{
		GameObject door = Door();
		SvaltStuff.SvaltDoorComponent.CloseALL();
		// The doors closed at clock 1000. At 1480 exactly 480 seconds have passed and the door
		// stays closed; at 1481 it opens.
		env.m_totalSeconds = 1480;
		Time.Frame(0.02f);
		Assert.True(Sealed(door));
		env.m_totalSeconds = 1481;
		Time.Frame(0.02f);
		Assert.False(Sealed(door));
	}

	[Fact]
	public void ADoorThatAnotherPeerOwnsShowsTheStoredStateAndWritesNothing()
	{
		// Owner 2 makes another peer the owner, and m_initZDO hands this ZDO to the door placed
		// next.
		ZDO zdo = new() { m_owner = 2 };
		zdo.Set("opened", false);
		ZNetView.m_initZDO = zdo;
		GameObject door = Place("SvaltBossDoor");
		Assert.True(Sealed(door));

		SvaltStuff.SvaltDoorComponent.OpenALL();
		env.m_totalSeconds = 5000;
		Time.Frame(0.02f);
		SvaltStuff.SvaltDoorComponent.CloseALL();
		// After opening, elapsed time and closing, the values are still only "opened" = false, so
		// the door wrote nothing.
		Assert.Equal(new Dictionary<string, object> { ["opened"] = false }, zdo.m_values);
	}

	[Fact]
	public void ADestroyedDoorIsLeftAlone()
	{
		GameObject gone = Door(), door = Door();
		ZDO goneZdo = Zdo(gone);
		Object.Destroy(gone);
		SvaltStuff.SvaltDoorComponent.CloseALL();
		// The live door closes, while the destroyed door's ZDO still says opened.
		Assert.True(Sealed(door));
		Assert.True(goneZdo.GetBool("opened"));
	}
}
