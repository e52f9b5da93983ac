using System.Collections.Generic;

namespace Monstrum;

/// <summary>
/// The version handshake that RegisterAndCheckVersion sends on every new connection.
/// </summary>
public static class RpcHandlers
{
	/// <summary>
	/// On the server, the ZRpc of each peer whose version matched. Disconnect removes the peer again.
	/// </summary>
	public static readonly List<ZRpc> ValidatedPeers = new();

	/// <summary>
	/// Reads the other side's version. A mismatch sets ConnectionError, and the server refuses the peer; a match
	/// validates the peer on the server.
	/// </summary>
	public static void RPC_Monstrum_Version(ZRpc rpc, ZPackage pkg)
	{
		string version = pkg.ReadString();
		MonstrumPlugin.MonstrumLogger.LogInfo($"Version check, installed: {MonstrumPlugin.ModVersion}, other side: {version}");
		if (version != MonstrumPlugin.ModVersion)
		{
			MonstrumPlugin.ConnectionError =
				$"{MonstrumPlugin.ModName} {MonstrumPlugin.ModVersion} is installed here, the other side has {version}";
			if (!ZNet.instance.IsServer()) return;
			MonstrumPlugin.MonstrumLogger.LogWarning(
				"Peer (" + rpc.m_socket.GetHostName() + ") has an incompatible version, refusing it");
			rpc.Invoke("Error", (int)ZNet.ConnectionStatus.ErrorVersion);
		}
		else if (ZNet.instance.IsServer())
		{
			MonstrumPlugin.MonstrumLogger.LogInfo("Adding peer (" + rpc.m_socket.GetHostName() + ") to validated list");
			ValidatedPeers.Add(rpc);
		}
		else
		{
			MonstrumPlugin.MonstrumLogger.LogInfo("The server has the same version");
		}
	}
}
