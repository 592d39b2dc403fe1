using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using static TestGame;

public class OnlineTests
{

	static string[] Rows(Transform grid)
	{
		return grid.Cast<Transform>().OrderBy(t => t.name).Where(t => t.Find("Name") != null)
			.Select(t => t.Find("Name").GetComponent<UILabel>().text + " " + t.Find("score").GetComponent<UILabel>().text).ToArray();
	}

	static GameObject Any(string name) { return Engine.AllObjects().First(g => g.name == name); }

	static string Text(string name) { return Program.Find(name).GetComponent<UILabel>().text; }

	// Without the user file the sign-in fails and the login screen stays; with it the friends screen
	// lists the service's friend accounts by challenge score, and "invite friends" sends an app request.
	[Fact]
	public void SignInShowsFriendsRankedAndInvites()
	{
		TestGame.FreshPrefs();
		GameServer server = TestGame.StartServer();
		List<string> log = new List<string>();
		Debug.Output = log.Add;
		try
		{
			SignedOut(Path.Combine(Path.GetTempPath(), "missing-fb-user.json"));
			Program.Start(server.Url);
			Run("click MainMenu/btSocial", "wait 0.5", "click Login/btLogin", "wait 0.5");
			Assert.True(Program.Find("Login").activeSelf);
			Assert.False(GameState.Data.HasAccount());
			Assert.False(Any("Friends").activeSelf);

			FB.UserFile = null;
			Run("click Login/btLogin", "wait 1.5");
			Assert.False(Any("Login").activeSelf);
			Assert.Equal("1000", GameState.Data.MyData.SocialID);
			Assert.Equal("Local Player", GameState.Data.MyData.Name);
			ScrFriends f = Program.Find("Friends").GetComponent<ScrFriends>();
			Assert.Equal(new[] { "Ana Brush 8400", "Chloe Canvas 7300", "Ben Palette 6100", "YOU 0" }, Rows(f.PlayersRoot));
			Assert.Equal(f.PlayersRoot, f.InviteFriends.parent);
			f.InviteFriends.gameObject.SendMessage("OnClick");
			Assert.Contains(log, l => l.StartsWith("FB app request"));
		}
		finally { server.Stop(); }
	}

	// The graph request keeps failing: the sign-in fails and the processing screen closes; failing once
	// (web build too), it is asked again; a user without email and friends (declined) still signs in.
	[Fact]
	public void SignInWhenTheGraphFailsOrLacksFields()
	{
		TestGame.FreshPrefs();
		Program.Start();
		FB.GraphFailures = 100;
		Run("click MainMenu/btSocial", "wait 0.5", "click Login/btLogin", "wait 1.5");
		Assert.False(GameState.Data.HasAccount());
		Assert.True(Program.Find("Login").activeSelf);
		Assert.False(Any("ProcessingFb").activeSelf);

		SignedOut();
		SocialManager.fb = new SocialFacebookWeb();
		FB.GraphFailures = 1;
		Run("click Login/btLogin", "wait 1.5");
		Assert.Equal("1000", GameState.Data.MyData.SocialID);

		string declined = Path.Combine(Path.GetTempPath(), "fb-user-declined.json");
		File.WriteAllText(declined, "{ \"id\": \"1004\", \"name\": \"Dan Drop\" }");
		TestGame.FreshPrefs();
		SignedOut(declined);
		Program.Start();
		Run("click MainMenu/btSocial", "wait 0.5", "click Login/btLogin", "wait 1.5");
		File.Delete(declined);
		Assert.Equal("1004", GameState.Data.MyData.SocialID);
		Assert.False(Any("Login").activeSelf);
	}

	// Once signed in, saving sends the account to the service; a later run signed in as a friend sees it.
	[Fact]
	public void SavedAccountReachesTheServiceForAnotherRun()
	{
		TestGame.FreshPrefs();
		GameServer server = TestGame.StartServer();
		string ana = Path.Combine(Path.GetTempPath(), "fb-user-ana.json"), tom = Path.Combine(Path.GetTempPath(), "fb-user-tom.json");
		File.WriteAllText(tom, "{ \"id\": \"1000\", \"name\": \"Tom & Jerry #1\", \"email\": \"tom+jerry@example.com\", \"friends\": [ { \"id\": \"1001\", \"name\": \"Ana Brush\" } ] }");
		File.WriteAllText(ana, "{ \"id\": \"1001\", \"name\": \"Ana Brush\", \"email\": \"ana@example.com\", \"friends\": [ { \"id\": \"1000\", \"name\": \"Local Player\" } ] }");
		try
		{
			SignedOut(tom);
			Program.Start(server.Url);
			Run("click MainMenu/btSocial", "wait 0.5", "click Login/btLogin", "wait 1.5");
			GameState.Data.MyData.CurrentChallengeScore = 397;
			GameState.Save();
			Engine.Run(0.5f);

			TestGame.FreshPrefs();
			SignedOut(ana);
			Program.Start(server.Url);
			Run("click MainMenu/btSocial", "wait 0.5", "click Login/btLogin", "wait 1.5");
			Assert.Equal(new[] { "Tom & Jerry #1 397", "YOU 0" }, Rows(Program.Find("Friends").GetComponent<ScrFriends>().PlayersRoot));
		}
		finally { server.Stop(); File.Delete(ana); File.Delete(tom); }
	}

	// The friends screen's challenge starts the four-player challenge battle on the notebook.
	[Fact]
	public void ChallengeStartsTheFourPlayerBattle()
	{
		TestGame.FreshPrefs();
		cSettings.ScreenToOpenAfterLoad = eMenuScenes.Challenges;
		Program.Start();
		Run("click Friends/btChallenge", "wait 1");
		Assert.Equal("US_Notebook", Engine.ActiveScene);
		Assert.Equal(eSessionType.CHALLENGE, cSettings.SessionType);
		Assert.Equal(4, cGame.Players.Count);
		Assert.Equal("CHALLENGE", cSettings.LevelName);
	}

	// The map asks the service for its mobs and shows the running one's progress and time left (an ended one disabled);
	// its screen shows the mob; Play takes its battle to the versus screen and Start opens it.
	[Fact]
	public void MapShowsRunningMobAndStartsItsBattle()
	{
		TestGame.FreshPrefs();
		GameServer server = TestGame.StartServer();
		try
		{
			Program.Start(server.Url);
			Run("click MainMenu/btCampaign", "wait 0.5");
			Assert.Equal(0.25f, Program.Find("paint_week/Enabled/Slider").GetComponent<UISlider>().value);
			Assert.Equal("2 days", Text("paint_week/Enabled/LabelTime"));
			Assert.True(Any("power_hunt").transform.Find("Disabled").gameObject.activeSelf);	// ended: not listed
			Run("click ClashMobs/paint_week", "wait 0.5");
			Assert.Equal("Paint the Notebook", Text("ClashMob/Title"));
			Assert.Equal("12,500  [A0A0ff]/[-]  50,000", Text("ClashMob/Progress"));
			Assert.Equal("1500", Text("ClashMob/Reward"));
			Assert.Equal("PAINT:", Text("ClashMob/ActionType"));
			Run("click ClashMob/btPlay", "wait 0.5", "click Versus/btStart", "wait 0.5");
			Assert.Equal("US_Notebook", Engine.ActiveScene);
			Assert.Equal(eSessionType.CLASHMOB, cSettings.SessionType);
			Assert.Equal(2, cSettings.PlayerDescriptors.Count);
		}
		finally { server.Stop(); }
	}

	static int SeedWhere(bool below20)
	{
		for (int s = 0; ; s++)
		{
			Random.InitState(s);
			if (Random.value < 0.2f == below20) { Random.InitState(s); return s; }
		}
	}

	// Ended mobs that were played become messages at the menu's start: the completed one gives
	// its reward, the failed one shows next time; after two battles the rate message opens the store page.
	[Fact]
	public void EndedMobsBecomeMessagesAndRateAfterTwoBattles()
	{
		TestGame.FreshPrefs();
		GameServer server = TestGame.StartServer();
		List<string> log = new List<string>();
		try
		{
			GameState.Data.PlayedClashMobs.AddRange(new[] { 2, 3 });
			GameState.Data.NumCoins = 100;
			Program.Start(server.Url);
			Engine.Run(1.2f);
			Assert.Empty(GameState.Data.PlayedClashMobs);
			Assert.Equal("Power-up Hunt", Text("ClashMobCompleted/Message/Bottom/Title"));
			Assert.Equal("1000", Text("ClashMobCompleted/Message/Bottom/btOne/Coins/Label Coins"));
			Run("click ClashMobCompleted/Message/Bottom/btOne");
			Assert.Equal(1100, GameState.Data.NumCoins);

			Engine.LoadScene("Level_Menu");
			Engine.Run(1.2f);
			Assert.Equal("Bamboo Victories", Text("ClashMobFailed/Message/Bottom/Title"));
			Run("click ClashMobFailed/Message/Bottom/btOne");
			Assert.False(Any("ClashMobFailed").activeSelf);

			Debug.Output = log.Add;
			foreach (int battles in new[] { 1, 2 })
			{
				cSettings.NumPlayedBattlesToday = battles;
				Engine.LoadScene("Level_Menu");
				Engine.Run(0.9f);
				SeedWhere(true);
				Engine.Run(0.3f);
				Assert.Equal(battles == 2, Any("Rate5Stars").activeSelf);
			}
			Run("click Rate5Stars/Message/Bottom/btRate");
			Assert.Contains(log, l => l.StartsWith("OpenURL: market://details?id="));
			Assert.True(GameState.Data.HasAchievedToken("5_STAR_RATE"));
		}
		finally { server.Stop(); }
	}

	static AccountData Friend(string name, int challenge, params int[] levels)
	{
		return new AccountData { Name = name, CurrentChallengeScore = challenge, CampaignLevelScore = levels };
	}

	// Friends are listed by challenge score (or by a level's score), friends without a score are left out,
	// "YOU" goes before the first friend with a lower score (after equal ones), and the invite row comes last.
	[Fact]
	public void FriendsOrderAndYouPlacement()
	{
		TestGame.FreshPrefs();
		Program.Start();
		ScrFriends f = Any("Friends").GetComponent<ScrFriends>();
		GameState.Data.Friends.AddRange(new[] { Friend("Dan", 200, 0), Friend("Ana", 500, 100, 800), Friend("Cid", 0, 5), Friend("Ben", 300, 900, 50) });
		GameState.Data.MyData.CurrentChallengeScore = 300;
		GameState.Data.MyData.SetLevelScore(2, 900);

		ScrFriends.ShowFriends(f.transform, f.PersonSelf, f.InviteFriends, f.PlayersRoot, f.PrefabPersonFriend);
		Assert.Equal(new[] { "Ana 500", "Ben 300", "YOU 300", "Dan 200" }, Rows(f.PlayersRoot));
		Assert.Equal(f.InviteFriends, f.PlayersRoot.Cast<Transform>().OrderBy(t => t.name).Last());

		ScrFriends.ShowFriends(f.transform, f.PersonSelf, f.InviteFriends, f.PlayersRoot, f.PrefabPersonFriend, 2);
		Assert.Equal(new[] { "YOU 900", "Ana 800", "Ben 50" }, Rows(f.PlayersRoot));
		Assert.Equal(f.InviteFriends, f.PlayersRoot.Cast<Transform>().OrderBy(t => t.name).Last());
	}

	// The service's entries: fields by key, the texts, an unknown type as paint, a missing reward as 1000,
	// the battle settings with their brackets; a mob ends at TimeLeft 0. The map shows the time left
	// (at least a minute) and the progress, and a mob the service doesn't know as disabled.
	[Fact]
	public void ClashMobEntriesParseAndShowTimeLeft()
	{
		TestGame.FreshPrefs();
		Program.Start();
		List<I2ClashMob> mobs = null;
		I2Service.OnClashMobDataReceived(true, "paint_week:ID=7,Target=200,Current=250,TimeLeft=7200,Type=BATTLES,Title='Week',Description='Paint it',Descriptor=(Length=30,PowerUps=('Bomb'),Player=(Color=1))"
			+ "|power_hunt:ID=8,Target=100,Current=10,TimeLeft=0,Reward=300,Type=ODD,Title='Hunt',Description='Pick',Descriptor=(Length=60)", null, (I2Service.CallBackClashMobData)((ok, list) => mobs = list));
		Assert.Equal(2, mobs.Count);
		cClashMob week = (cClashMob)mobs[0], hunt = (cClashMob)mobs[1];
		Assert.Equal(new object[] { "paint_week", 7, 200, 250, "Week", "Paint it", 1000, eClashMobType.BATTLES, "Length=30,PowerUps=('Bomb'),Player=(Color=1)" },
			new object[] { week.NameID, week.ID, week.ScoreTarget, week.ScoreCurrent, week.Title, week.Description, week.NumRewardCoins, week.Type, week.Descriptor });
		Assert.Equal(Time.realtimeSinceStartup + 7200, week.EndTime);
		Assert.Equal(new object[] { 8, 0f, 300, eClashMobType.PAINT_AMOUNT, "Length=60" }, new object[] { hunt.ID, hunt.EndTime, hunt.NumRewardCoins, hunt.Type, hunt.Descriptor });
		I2Service.OnClashMobDataReceived(true, "false", null, (I2Service.CallBackClashMobData)((ok, list) => mobs = list));
		Assert.Empty(mobs);

		cSettings.ClashMobs = new List<I2ClashMob> { week, hunt };
		foreach (var c in new[] { (90, "1 min"), (7200, "2 hours"), (200000, "2 days") })
		{
			week.EndTime = Time.realtimeSinceStartup + c.Item1;
			foreach (ManageClashMob m in Any("ClashMobs").GetComponentsInChildren<ManageClashMob>(true)) m.Setup();
			Assert.Equal(c.Item2, Any("paint_week").transform.Find("Enabled/LabelTime").GetComponent<UILabel>().text);
		}
		Assert.Equal(1f, Any("paint_week").transform.Find("Enabled/Slider").GetComponent<UISlider>().value);
		Assert.Equal("1 min", Any("power_hunt").transform.Find("Enabled/LabelTime").GetComponent<UILabel>().text);
		Assert.Equal(0.1f, Any("power_hunt").transform.Find("Enabled/Slider").GetComponent<UISlider>().value, 3);
		Assert.True(Any("bamboo_wins").transform.Find("Disabled").gameObject.activeSelf);
		Assert.False(Any("bamboo_wins").transform.Find("Enabled").gameObject.activeSelf);
		cSettings.ClashMobs = new List<I2ClashMob>();
	}

	// A played mob that is still running stays in the played list for later, and no message.
	[Fact]
	public void RunningPlayedMobStaysForLater()
	{
		TestGame.FreshPrefs();
		Program.Start();
		GameState.Data.PlayedClashMobs.Add(3);
		I2Service.OnClashMobDataReceived(true, "c:ID=3,Target=100,Current=100,TimeLeft=60,Type=BATTLES,Title='Running',Descriptor=()",
			null, (I2Service.CallBackClashMobData)NotificationsManager.OnClashMobResultsReceived);
		Assert.Equal(new[] { 3 }, GameState.Data.PlayedClashMobs);
		Assert.Equal("", PlayerPrefs.GetString("MsgList", ""));
	}

	// Clash-mob results (priority 10) win over the rate message (priority 1), which is picked only one time
	// in five; it shows once a day, and never again once rated.
	[Fact]
	public void MessagePriorities()
	{
		TestGame.FreshPrefs();
		Program.Start();
		NotificationsManager nm = NotificationsManager.Instance;
		cSettings.NumPlayedBattlesToday = 2;
		SeedWhere(false);
		nm.SendMessage("ShowMessage");
		Assert.Equal("[{\"Type\":\"Rate_5_Stars\",\"Priority\":1}]", PlayerPrefs.GetString("MsgList", ""));
		Assert.False(nm.MsgRate_5_Stars.activeSelf);

		nm.AddMsg_ClashMobFailed("Short");
		SeedWhere(false);
		nm.SendMessage("ShowMessage");
		Assert.True(nm.MsgClashMobFailed.activeSelf);
		Assert.False(nm.MsgRate_5_Stars.activeSelf);

		NotificationsManager.HasShown5StarRateToday = true;
		SeedWhere(true);
		nm.SendMessage("ShowMessage");
		Assert.False(nm.MsgRate_5_Stars.activeSelf);
		nm.Execute_Rate_5_Stars();
		SeedWhere(false);
		nm.SendMessage("ShowMessage");
		Assert.Equal("[]", PlayerPrefs.GetString("MsgList", ""));
	}
}
