/*
 * Controls doors in the Svalt boss arena. Door components add themselves to a static list and keep
 * an opened flag and a close time in their ZDO. Patches close all registered doors 8 s after the
 * boss is summoned or 4 s after it targets a player, and open them all 8 s after it dies. These
 * delays run as coroutines on the local player. The owner reopens a closed door by itself after
 * 480 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BepInEx;
using HarmonyLib;
using JetBrains.Annotations;
using UnityEngine;

namespace Monstrum;

public static class SvaltStuff
{
	
	/// <summary>
	/// Waits the given seconds and then runs the action; the patches start it on the local player's
	/// MonoBehaviour.
	/// </summary>
	private static IEnumerator Delay(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
	
	public static void SetAsSvaltDoor(this GameObject go)
	{
		go.AddComponent<SvaltDoorComponent>();
	}

	[HarmonyPatch(typeof(OfferingBowl), nameof(OfferingBowl.SpawnBoss))]
	private static class OfferingBowl_SpawnBoss_Patch
	{
		[UsedImplicitly]
		private static void Postfix(OfferingBowl __instance)
		{
			if (__instance.m_bossPrefab?.name == "BossSvalt_TW" && Player.m_localPlayer != null)
			{
				Player.m_localPlayer.StartCoroutine(Delay(() => SvaltDoorComponent.CloseALL(), 8f));
			}
		}
	}

	[HarmonyPatch(typeof(MonsterAI), nameof(MonsterAI.SetTarget))]
	private static class MonsterAI_SetTarget_Patch
	{
		[UsedImplicitly]
		private static void Postfix(MonsterAI __instance, Character attacker)
		{
			if (attacker == null) return;
			if (!attacker.IsPlayer()) return;
			if (Utils.GetPrefabName(__instance.gameObject) == "BossSvalt_TW" && Player.m_localPlayer != null)
			{
				Player.m_localPlayer.StartCoroutine(Delay(() => SvaltDoorComponent.CloseALL(), 4f));
			}
		}
	}

	[HarmonyPatch(typeof(Character), nameof(Character.OnDeath))]
	private static class Character_OnDeath_Patch
	{
		[UsedImplicitly]
		private static void Prefix(Character __instance)
		{
			if (Utils.GetPrefabName(__instance.gameObject) == "BossSvalt_TW" && Player.m_localPlayer != null)
			{
				Player.m_localPlayer.StartCoroutine(Delay(() => SvaltDoorComponent.OpenALL(),8f));
			}
		}
	}

	public class SvaltDoorComponent : MonoBehaviour
	{
		/// <summary>
		/// Holds each door whose ZNetView was valid in Awake; OpenALL and CloseALL iterate it, and
		/// OnDestroy removes entries.
		/// </summary>
		private static readonly List<SvaltDoorComponent> ALL = new();

		private ZNetView znv;
		private GameObject OpenGO;
		private static readonly int State = Animator.StringToHash("state");

		private bool IsOpened
		{
			get => znv.m_zdo.GetBool("opened");
			set => znv.m_zdo.Set("opened", value);
		}
		private int LastTime
		{
			get => znv.m_zdo.GetInt("lastTime");
			set => znv.m_zdo.Set("lastTime", value);
		}
		
		private void Awake()
		{
			znv = GetComponent<ZNetView>();
			
			// The "Open" child is the blocking object: active means closed, inactive means open.
			OpenGO = transform.Find("Open").gameObject;
			if (!znv.IsValid()) return;
			ALL.Add(this);

			znv.Register(nameof(Open), RPC_Open);
			znv.Register(nameof(Close), RPC_Close);
			// The owner broadcasts Open on load, so a freshly loaded door starts open; other
			// clients mirror the stored flag.
			if (znv.IsOwner())
			{
				znv.InvokeRPC(ZNetView.Everybody, nameof(Open));
			}else OpenGO.SetActive(!IsOpened);
		}

		private void OnDestroy() => ALL.Remove(this);
		

		private void RPC_Open(long sender)
		{
			if (znv.IsOwner()) IsOpened = true;
			OpenGO.SetActive(false);
		}
		private void RPC_Close(long sender)
		{
			if (znv.IsOwner())
			{
				IsOpened = false;
				// Stamps game time for Update: a door closed at 1000 reopens once m_totalSeconds
				// passes 1480.
				LastTime = (int)EnvMan.instance.m_totalSeconds;
			}
			
			OpenGO.SetActive(true);
		}

		private void Update()
		{
			if (!znv.IsOwner()) return;
			if (!IsOpened && EnvMan.instance.m_totalSeconds - LastTime > 480d)
			{
				Open();
			}
		}
		
		private void Open() =>znv.InvokeRPC(ZNetView.Everybody, nameof(Open));
		private void Close() =>znv.InvokeRPC(ZNetView.Everybody, nameof(Close));
		
		public static void OpenALL()
		{
			foreach (var c in ALL) c.Open();
		}
		public static void CloseALL()
		{
			foreach (var c in ALL) c.Close();
		}
		
	}
}
