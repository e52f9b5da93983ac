/*
 * Patches on ZNet connection handling. Each new connection registers the version-check RPC and
 * sends the local mod version to the peer. On a server, a disconnecting peer is removed from
 * RpcHandlers.ValidatedPeers.
 */
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.UI;

namespace Monstrum;

[HarmonyPatch(typeof(ZNet), nameof(ZNet.OnNewConnection))]
public static class RegisterAndCheckVersion
{
	private static void Prefix(ZNetPeer peer, ref ZNet __instance)
	{
		// Reset so that ShowConnectionError does not append an earlier failure's message to a
		// later error.
		MonstrumPlugin.ConnectionError = "";
		MonstrumPlugin.MonstrumLogger.LogDebug("Registering version RPC handler");
		// Registered before the Invoke so the peer's reply can be handled.
		peer.m_rpc.Register("Monstrum_VersionCheck", new Action<ZRpc, ZPackage>(RpcHandlers.RPC_Monstrum_Version));

		MonstrumPlugin.MonstrumLogger.LogDebug("Invoking version check");
		ZPackage zpackage = new();
		zpackage.Write(MonstrumPlugin.ModVersion);
		peer.m_rpc.Invoke("Monstrum_VersionCheck", zpackage);
	}
}

[HarmonyPatch(typeof(ZNet), nameof(ZNet.Disconnect))]
public static class RemoveDisconnectedPeerFromVerified
{
	private static void Prefix(ZNetPeer peer, ref ZNet __instance)
	{
		if (!__instance.IsServer())
			return;

		MonstrumPlugin.MonstrumLogger.LogInfo(
				"Peer (" + peer.m_rpc.m_socket.GetHostName() + ") disconnected, removing from validated list");
		RpcHandlers.ValidatedPeers.Remove(peer.m_rpc);
	}
}
