/*
 * After the game shows its connection-failed panel, widens the error text's auto-size range and
 * appends MonstrumPlugin.ConnectionError on a new line.
 */
using UnityEngine;
using HarmonyLib;
using BepInEx;
using BepInEx.Configuration;
using ServerSync;
using System;
using Object = UnityEngine.Object;
using TMPro;
using UnityEngine.UI;

namespace Monstrum;

[HarmonyPatch(typeof(FejdStartup), nameof(FejdStartup.ShowConnectError))]
public class ShowConnectionError
{
	private static void Postfix(FejdStartup __instance)
	{
		// Nothing is appended while the panel is hidden.
		if (__instance.m_connectionFailedPanel.activeSelf)
		{
			__instance.m_connectionFailedError.fontSizeMax = 25f;
			__instance.m_connectionFailedError.fontSizeMin = 15f;
			__instance.m_connectionFailedError.text += "\n" + MonstrumPlugin.ConnectionError;
		}
	}
}
