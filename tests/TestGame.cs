// Shared set-up: the game's state is static, as in the engine, so tests run one at a time, each
// on a fresh engine and its own PlayerPrefs folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Facebook.Unity;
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
		Environment.SetEnvironmentVariable("GAME_API_URL", "http://127.0.0.1:9/");	// nothing listens: no test reaches a running service
		cSettings.ScreenToOpenAfterLoad = eMenuScenes.Default;
		cSettings.CampaignBattleResult = eCampaignBattleResult.CANCEL;
		cSettings.NumPlayedBattlesToday = 0;
		NotificationsManager.HasShown5StarRateToday = false;
		GameState.LastTimeFriendsDataWasRequested = float.MinValue;
		UnityEngine.Purchasing.UnityPurchasing.TestPaid = false;
		Debug.Output = Console.WriteLine;
		SignedOut();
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

	public static void Run(params string[] lines) { foreach (string line in lines) Program.Run(line); }

	// The sign-in is static (FB, SocialManager.fb): sign the stand-in out (a missing user file) and start a new session.
	public static void SignedOut(string userFile = null)
	{
		FB.UserFile = Path.Combine(Path.GetTempPath(), "no-such-fb-user.json");
		FB.LogInWithReadPermissions();
		FB.UserFile = userFile;
		FB.GraphFailures = 0;
		SocialManager.fb = new SocialFacebookSDK();
	}

	// Battle descriptors' players and the battle's players.
	public const string Human = ",Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=1, AI=HUMAN_1, Mesh=0, Name='PLAYER1')";
	public static string Cpu(int color, string ai = "AI_NORMAL", string radius = "NORMAL") { return ",Player=(Radius=" + radius + ", Speed=USE_RADIUS, Color=" + color + ", AI=" + ai + ", Mesh=1, Name='CPU" + color + "')"; }
	public static cPlayer P(int i) { return cGame.Players[i]; }

	// Loads the battle scene for the descriptor and runs until the countdown has handed over to the HUD.
	public static void Battle(string desc, string scene = "US_Notebook", eSessionType session = eSessionType.BATTLE, Action setup = null, float run = 4.6f)
	{
		FreshPrefs();
		Program.Start();
		cSettings.DeSerialize(desc);
		cSettings.SessionType = session;
		if (setup != null) setup();
		Engine.LoadScene(scene);
		Engine.Run(run);
		Assert.True(cGame.GameType.IsPlaying || run < 4.5f);
	}

	// A saved game with these coins and level scores, then the menu.
	public static void Campaign(int coins, params int[] scores)
	{
		FreshPrefs();
		GameState.Data.NumCoins = coins;
		for (int i = 0; i < scores.Length; i++) GameState.Data.MyData.SetLevelScore(i + 1, scores[i]);
		Program.Start();
	}

	// Opens a level from the map and plays its battle (shortened); the human wins by painting most of the map.
	public static void PlayLevel(int level, bool win)
	{
		Run("click MainMenu/btCampaign", "wait 1", "click Level" + level + "/Button", "wait 1");
		cSettings.BattleLength = 4f;
		Run("click Versus/btStart");
		PlayBattle(win);
	}

	public static void PlayBattle(bool win)
	{
		Engine.Run(5f);
		if (win) cGame.PaintMap.DrawSphere(256, 256, 230, cPaintMap.GetColorFromIndex(cPaintMap.GetColorOfHuman()), true);
		Engine.Run(5f);
		Assert.False(cGame.GameType.IsPlaying);
	}
}
