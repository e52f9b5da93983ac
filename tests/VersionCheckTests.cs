/*
 * Tests the mod's version handshake by wiring a server-side ZNet peer to a client ZRpc in the same
 * process, so each side's calls reach the handlers registered on the other. Each test drives
 * OnNewConnection, a version message from the client, Disconnect or ShowConnectError, then checks
 * static state shared across tests: the validated peers, the connection error text and the
 * connection status. Dispose resets that state so tests in the "game" collection start clean.
 */
using System;
using System.Collections.Generic;
using Monstrum;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests;

/// <summary>A server's peer wired to a client's end of the same connection, both in this process.</summary>
[Collection("game")]
public class VersionCheckTests : IDisposable
{
	/// <summary>
	/// Minimal socket whose only job is to report a host name; ZNetPeer and ZRpc each take a socket
	/// when constructed.
	/// </summary>
	private class Socket : ISocket
	{
		public string GetHostName() => "client-host";
	}

	private readonly ZNet net = new GameObject("net").AddComponent<ZNet>();
	private readonly ZNetPeer peer = new(new Socket());
	private readonly ZRpc client = new(new Socket());
	private readonly List<string> versionsReceived = new();
	private readonly List<int> errorsReceived = new();

	public VersionCheckTests(Game game)
	{
		net.m_isServer = true;
		// Pointing each end at the other lets the server's invokes land in the client handlers
		// below, and lets ClientSends reach functions the peer registers.
		peer.m_rpc.m_remote = client;
		client.m_remote = peer.m_rpc;
		// Collects each version string the server sends to the client.
		client.Register<ZPackage>("Monstrum_VersionCheck", (_, pkg) => versionsReceived.Add(pkg.ReadString()));
		// Collects error codes; a refused version shows up here as ErrorVersion.
		client.Register<int>("Error", (_, error) => errorsReceived.Add(error));
	}

	public void Dispose()
	{
		// These statics outlive the test instance, so a validated peer or error text would
		// otherwise leak into the next test.
		RpcHandlers.ValidatedPeers.Clear();
		MonstrumPlugin.ConnectionError = "";
		ZNet.m_connectionStatus = ZNet.ConnectionStatus.None;
		Object.Destroy(net.gameObject);
	}

	private void ClientSends(string version)
	{
		ZPackage pkg = new();
		pkg.Write(version);
		client.Invoke("Monstrum_VersionCheck", pkg);
	}

	[Fact]
	public void NewConnectionSendsThisVersion()
	{
		net.OnNewConnection(peer);

		// "1.5.1" is the version the plugin reports for itself in these tests.
		Assert.Equal(new[] { "1.5.1" }, versionsReceived);
		Assert.Contains("Monstrum_VersionCheck", peer.m_rpc.m_functions.Keys);
	}

	[Fact]
	public void TheSameVersionValidatesThePeer()
	{
		net.OnNewConnection(peer);
		ClientSends("1.5.1");

		Assert.Equal(new[] { peer.m_rpc }, RpcHandlers.ValidatedPeers);
		Assert.Empty(errorsReceived);
		Assert.Equal("", MonstrumPlugin.ConnectionError);
	}

	[Fact]
	public void AnotherVersionIsRefusedOnTheServerAndOnlyNotedOnAClient()
	{
		net.OnNewConnection(peer);
		ClientSends("1.4.0");

		Assert.Contains("1.5.1", MonstrumPlugin.ConnectionError);
		Assert.Contains("1.4.0", MonstrumPlugin.ConnectionError);
		Assert.Equal(new[] { (int)ZNet.ConnectionStatus.ErrorVersion }, errorsReceived);
		Assert.Empty(RpcHandlers.ValidatedPeers);

		// On a client, the same mismatch refuses nobody, and the same version validates nobody.
		net.m_isServer = false;
		ClientSends("1.4.1");
		Assert.Contains("1.4.1", MonstrumPlugin.ConnectionError);
		ClientSends("1.5.1");
		// Still one code: neither the client-side mismatch nor the matching version added another
		// error.
		Assert.Single(errorsReceived);
		Assert.Empty(RpcHandlers.ValidatedPeers);

		// The next connection no longer carries the version error.
		net.OnNewConnection(peer);
		Assert.Equal("", MonstrumPlugin.ConnectionError);
	}

	[Fact]
	public void DisconnectRemovesTheValidatedPeerOnlyOnTheServer()
	{
		net.OnNewConnection(peer);
		ClientSends("1.5.1");
		net.m_isServer = false;
		// With m_isServer false, Disconnect leaves the validated peer in place.
		net.Disconnect(peer);
		Assert.Equal(new[] { peer.m_rpc }, RpcHandlers.ValidatedPeers);

		net.m_isServer = true;
		net.Disconnect(peer);
		Assert.Empty(RpcHandlers.ValidatedPeers);
	}

	[Fact]
	public void TheConnectionErrorPanelGainsTheVersionLine()
	{
		FejdStartup startup = new GameObject("startup").AddComponent<FejdStartup>();
		startup.m_connectionFailedPanel = new GameObject("panel");
		startup.m_connectionFailedPanel.SetActive(false);
		startup.m_connectionFailedError = new GameObject("error").AddComponent<TMP_Text>();
		MonstrumPlugin.ConnectionError = "Monstrum 1.5.1 is installed here, the other side has 1.4.0";

		startup.ShowConnectError();
		Assert.False(startup.m_connectionFailedPanel.activeSelf);
		// Without ErrorVersion status, the panel stays hidden and the text and font range keep the
		// values of a fresh TMP_Text.
		Assert.Equal(("", 72f, 18f), (startup.m_connectionFailedError.text, startup.m_connectionFailedError.fontSizeMax, startup.m_connectionFailedError.fontSizeMin));

		ZNet.m_connectionStatus = ZNet.ConnectionStatus.ErrorVersion;
		startup.ShowConnectError();
		Assert.True(startup.m_connectionFailedPanel.activeSelf);
		Assert.Equal("$error_errorversion\n" + MonstrumPlugin.ConnectionError, startup.m_connectionFailedError.text);
		// Appending the version line also narrows the font range from 72–18 to 25–15.
		Assert.Equal((25f, 15f), (startup.m_connectionFailedError.fontSizeMax, startup.m_connectionFailedError.fontSizeMin));
	}
}
