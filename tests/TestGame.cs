// Shared set-up: the game's state is static, as in the engine, so tests run one at a time, each
// on a fresh engine and its own PlayerPrefs folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestGame
{
	public static string FreshPrefs()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.Folder = dir;
		ReloadSavedGame();
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		cSettings.ScreenToOpenAfterLoad = eMenuScenes.Default;
		cSettings.CampaignBattleResult = eCampaignBattleResult.CANCEL;
		return dir;
	}

	// As after quitting and starting again: the saved game is read anew on first use.
	public static void ReloadSavedGame()
	{
		typeof(GameState).GetField("_Data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	// The game service stand-in on a free port, with I2Service pointed at it; Stop() it at the end.
	public static GameServer StartServer()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		GameServer server = GameServer.Start(port);
		I2Service.ApiURL = server.Url;
		return server;
	}
}
