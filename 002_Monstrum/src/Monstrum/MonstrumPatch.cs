/*
 * Harmony patches that let the local player ride a small set of creature prefabs through the
 * game's doodad-control system. The start patch records the ridden Humanoid and a riding flag in
 * shared static fields. The stop, attach-stop and attack patches read that flag to block the
 * normal dismount and attacks while riding. The update patch ends the ride on the mount's death or
 * a jump/use press, and otherwise forwards input.
 */
using BepInEx;
using HarmonyLib;
using System.Collections.Generic;
using UnityEngine;

namespace Monstrum;

[HarmonyPatch(typeof(Player), nameof(Player.StartDoodadControl))]
internal static class StartRidingMountPatch_Monstrum
{
	public static Humanoid RidingHumanoid = null;

	public static bool RidingMountMonstrum;
	public static ZDOID LastHumanoidZDOID;
	/// <summary>
	/// Compared against the name Utils.GetPrefabName returns for the controlled object; any other
	/// doodad leaves the riding state untouched.
	/// </summary>
	private static HashSet<string> validPrefabs = new() { "Razorback_TW", "BlackBear_TW", "GrizzlyBear_TW", "Prowler_TW"};
    
	private static void Postfix(Player __instance, IDoodadController shipControl)
	{
		string prefabName = Utils.GetPrefabName(shipControl.GetControlledComponent().gameObject.name);
		if (!validPrefabs.Contains(prefabName)) return;
		RidingMountMonstrum = true;
		// GetComponentInParent searches the controlled object and its ancestors, so the Humanoid
		// may sit above the saddle in the hierarchy.
		RidingHumanoid = shipControl.GetControlledComponent().transform.GetComponentInParent<Humanoid>();
		LastHumanoidZDOID = RidingHumanoid.GetZDOID();

	}
   
}

[HarmonyPatch(typeof(Player), nameof(Player.StopDoodadControl))]
internal static class StopRidingTwMountPatch
{
	private static bool Prefix(Player __instance)
	{
		// With no usable controller, the riding state is cleared and the original stop runs.
		if (__instance.m_doodadController == null || !__instance.m_doodadController.IsValid())
		{
			StartRidingMountPatch_Monstrum.RidingMountMonstrum = false;
			StartRidingMountPatch_Monstrum.RidingHumanoid = null;
			return true;
		}
		// While riding a valid mount the original StopDoodadControl is skipped, so dismounting
		// goes through the update patch instead.
		if (StartRidingMountPatch_Monstrum.RidingMountMonstrum)
			return false;
		return true;
	}
}

[HarmonyPatch(typeof(Humanoid), nameof(Humanoid.StartAttack))]
internal static class TwMountAttackPatch
{
	private static bool Prefix(Humanoid __instance)
	{
		if (__instance != Player.m_localPlayer)
		{
			return true;
		}
		if (StartRidingMountPatch_Monstrum.RidingMountMonstrum && Player.m_localPlayer.m_doodadController != null)
		{
			return false;
		}
		return true;
	}
}

[HarmonyPatch(typeof(Player), nameof(Player.AttachStop))]
internal static class TwPlayerAttachStopPatch
{
	private static bool Prefix(Player __instance)
	{
		return !StartRidingMountPatch_Monstrum.RidingMountMonstrum;
	}
}

[HarmonyPatch(typeof(Player), nameof(Player.UpdateDoodadControls))]
internal static class TwPlayerUpdateDoodadControlsPatch
{
	private static void Postfix(Player __instance)
	{
		if (__instance.m_doodadController == null || !__instance.m_doodadController.IsValid() || !StartRidingMountPatch_Monstrum.RidingMountMonstrum)
		{
			return;
		}
		Humanoid ridingHumanoid = StartRidingMountPatch_Monstrum.RidingHumanoid;
		// With no stored humanoid the null-conditional gives null, and null <= 0f is false, so the
		// ride continues.
		if (ridingHumanoid?.GetHealth() <= 0f)
		{
			__instance.CustomAttachStop();
			return;
		}
		// && binds tighter than ||, so a held Jump or a JoyJump press alone stops riding, while
		// Use/JoyUse counts only outside the radial menu and when not hovering a Sadle.
		bool wantStopRiding = ZInput.GetButton("Jump") || ZInput.GetButtonDown("JoyJump") || (ZInput.GetButtonDown("Use") || ZInput.GetButtonDown("JoyUse")) && !Hud.InRadial() && __instance.m_hovering?.GetComponent<Sadle>() == null;
		if (wantStopRiding)
		{
			__instance.CustomAttachStop();
		}
		else
		{
			__instance.HandleInput();
		}
	}
}
