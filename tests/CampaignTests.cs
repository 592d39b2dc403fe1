// The campaign map, the versus screen and the result screens, driven through the scenes' objects.
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class CampaignTests
{
	/// <summary>
	/// Renders an object's subtree as text, one line per object path, for the tests to search.
	/// </summary>
	static string Show(string name) { return Program.Show(Program.Find(name)); }
	/// <summary>
	/// Unlike Program.Find, this checks that an object is visible in the hierarchy, and it matches
	/// any path that ends with the given name.
	/// </summary>
	static bool Active(string name) { return Engine.AllObjects().Any(g => g.activeInHierarchy && Program.Path(g.transform).EndsWith(name)); }

	[Fact]
	public void MapShowsStarsOpensLevelsAndUnlocksTheNextAfterAWin()
	{
		// With star thresholds of 1000, 3000 and 6000, levels 1 to 3 hold 2, 1 and 3 stars.
		Campaign(0, 3500, 1600, 8000);
		GameState.Data.LastPlayedCampaignLevel = 3;
		cSettings.CampaignBattleResult = eCampaignBattleResult.UNLOCK_LEVEL;	// level 3 just won for the first time
		Run("click MainMenu/btCampaign");
		string map = Show("Levels");
		// Lit stars are the lines without a color tint: 2 for level 1's 3500 and 3 for level 3's
		// 8000.
		Assert.Equal(2, map.Split('\n').Count(l => l.Contains("Level1/Enabled/Stars/Star") && !l.Contains("color=")));
		Assert.Equal(3, map.Split('\n').Count(l => l.Contains("Level3/Enabled/Stars/Star") && !l.Contains("color=")));
		Assert.Contains("Level4/Disabled/CloudsG", map);				// hidden until the water fills the way
		// After the wait, the unlock of level 4 has run: it shines, the way to it is full, and the
		// brush has moved onto it.
		Run("wait 3");
		map = Show("Levels");
		Assert.Contains("Level4/Shine", map);
		Assert.Contains("Level3/Ways/To4  sprite Way slider 1.00", map);
		Assert.Equal(4, GameState.Data.LastPlayedCampaignLevel);
		Assert.Equal(Program.Find("Level4").transform.localPosition, Program.Find("Map/Niveles/Brush").transform.localPosition);
		Run("click Reward/btCollect");									// level 3's treasure
		Assert.Equal(1000, GameState.Data.NumCoins);
		Assert.False(Active("Campaign/Reward"));

		Run("click Level5/Button");										// 7 stars: the pay wall
		Assert.True(Active("PayWall"));
		// Leaving the pay wall, the test picks level 2, which opens the versus screen.
		Run("click PayWall/btClose", "wait 1", "click Level2/Button", "wait 1");
		Assert.True(Active("UI Root/Versus"));
		Assert.Equal(2, cSettings.LevelNum);
		Assert.Equal(eSceneName.US_Palete, cSettings.Scene);
	}

	[Fact]
	public void VersusScreenShowsTheLevelAndStartsIt()
	{
		// Level 5's saved best score is 4200, which the versus screen shows.
		Campaign(0, 3000, 3000, 8000, 9000, 4200);
		// This token passes level 5's pay wall.
		GameState.Data.AddAchievedToken("LEVEL5_UNLOCKED");
		Run("click MainMenu/btCampaign", "wait 1", "click Level5/Button", "wait 1");
		string v = Show("UI Root/Versus");
		Assert.Contains("GameType  label \"MORE COVER IN TIME\"", v);
		Assert.Contains("LevelName  label \"LEVEL 5\"", v);
		Assert.Contains("Score/Label  label \"4200\"", v);
		Assert.Contains("Human/Player/Sprite1  sprite Player_Roller color=RGBA(1.000, 0.000, 0.000, 1.000)", v);
		// Level 5 gives one teammate and two opponents.
		Assert.True(Active("Versus/Mate1") && !Active("Versus/Mate2"));
		Assert.True(Active("Versus/Opponent2") && !Active("Versus/Opponent3"));
		Assert.Contains("Opponent1/ListStar/Star3  sprite Star\n", v);		// AI_HARD: three stars
		// Exactly these four power-ups are active in the panel, in any order.
		Assert.Equal(new[] { "Bomb", "Spray", "Speed", "Time" }.OrderBy(s => s), Program.Find("PowerUpsPanel/PowerUps").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).OrderBy(s => s));
		Run("click Versus/btStart");
		Assert.Equal("CH_Bamboo", Engine.ActiveScene);
	}

	[Fact]
	public void CampaignWinGivesStarsCoinsAndKeepsTheBestScore()
	{
		Campaign(100);
		PlayLevel(1, true);
		int score = cGame.Players[cPaintMap.GetIndexOfHuman(0)].Score;
		// Star thresholds are 1000, 3000 and 6000.
		int stars = cSettings.GetNumStarsForScore(score, new[] { 1000, 3000, 6000 });
		Assert.True(stars > 0);
		Assert.True(Active("ScrCampaignWin"));
		Assert.Equal(score, GameState.Data.MyData.GetLevelScore(1));
		// Each star adds 500 coins, so two stars turn the starting 100 into 1100.
		Assert.Equal(100 + 500 * stars, GameState.Data.NumCoins);
		Assert.Equal(eCampaignBattleResult.UNLOCK_LEVEL, cSettings.CampaignBattleResult);
		Assert.True(Active("All/NewScore"));
		Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => Active("List Star/Star" + i)));
		// The score and coin labels are checked only after a three-second wait.
		Run("wait 3");
		Assert.Equal(score.ToString(), Program.Find("All/Score").GetComponent<UILabel>().text);
		Assert.Equal((100 + 500 * stars).ToString(), Program.Find("All/Coins").GetComponent<UILabel>().text);
		Assert.Contains("/Name  label \"YOU\"", Show("ScrCampaignWin/Friends"));

		Run("click BtnNext", "wait 4");									// back on the map, level 2 opens
		Assert.Equal("Level_Menu", Engine.ActiveScene);
		Assert.Contains("Level2/Shine", Show("Levels"));
		Assert.Equal(2, GameState.Data.LastPlayedCampaignLevel);
	}

	[Fact]
	public void CampaignLoseRetriesBuysCheatsAndResetsTheSwamp()
	{
		// The player starts with 400 coins, and only levels 1 and 2 are done.
		Campaign(400, 3000, 3000);
		PlayLevel(3, false);
		Assert.True(Active("SwampFailed") && !Active("ButtonRetry"));		// a swamp level: no retry
		Assert.Equal(eCampaignBattleResult.LOOSE, cSettings.CampaignBattleResult);
		Run("click BtnCheats", "wait 1");									// 300 of 400 coins: cheat slots for the replay
		Assert.Equal(100, GameState.Data.NumCoins);
		Run("wait 5");
		// The bought cheats give the human three power-up slots in the replay.
		Assert.Equal(3, cGame.Players[cPaintMap.GetIndexOfHuman(0)].PowerUpSlots.Length);
		PlayBattle(false);
		Run("click BtnCheats");											// 100 coins: the buy-coins notice instead
		Assert.Equal(100, GameState.Data.NumCoins);
		Assert.True(Active("NotEnoughCoins"));

		Run("click ButtonMenu", "wait 4");									// swamp reset: level 3 is to be played again
		// A score of -1 means the level has no result.
		Assert.Equal(-1, GameState.Data.MyData.GetLevelScore(3));
		Assert.Equal(eCampaignBattleResult.CANCEL, cSettings.CampaignBattleResult);
	}

	[Fact]
	public void ChallengeResultRewardsEachFriendPassed()
	{
		Campaign(0);
		// The human's score is 50. Of the friends, 10 is already beaten, 80 and 120 must be
		// passed, and 1000000 is out of reach.
		GameState.Data.MyData.CurrentChallengeScore = 50;
		foreach (int s in new[] { 10, 80, 120, 1000000 }) GameState.Data.Friends.Add(new AccountData { Name = "F" + s, CurrentChallengeScore = s });
		Engine.AllObjects().First(g => g.name == "Friends").GetComponent<ScrFriends>().PlayChallenge();
		// Shortens the challenge battle to 4 s.
		cSettings.BattleLength = 4f;
		NetworkManager.OpenScene(cSettings.Scene);
		Engine.Frame();
		PlayBattle(true);
		int score = cPaintMap.GetScoreOfHuman(0);
		// Above 120, the score passes both friends at 80 and 120.
		Assert.True(score > 120);
		Assert.True(Active("ScrChallengeResultWin"));
		Run("wait 4");
		Assert.Equal(score, GameState.Data.MyData.CurrentChallengeScore);
		Assert.Equal(20, GameState.Data.NumCoins);							// passed 80 and 120: 10 coins each
		Assert.Equal("20", Program.Find("ScrChallengeResultWin/Earnings").GetComponent<UILabel>().text);

		Run("click BtnContinue", "wait 1");
		Program.Find("Friends").GetComponent<ScrFriends>().PlayChallenge();	// the same score is not beaten
		NetworkManager.OpenScene(cSettings.Scene);
		Engine.Frame();
		PlayBattle(false);
		Assert.True(Active("ScrChallengeResultLoose"));
		// The losing screen shows the best score kept from the first run.
		Assert.Equal(score.ToString(), Program.Find("ScrChallengeResultLoose/OldScore").GetComponent<UILabel>().text);
	}

	[Fact]
	public async System.Threading.Tasks.Task ClashMobResultSendsTheProgressToTheService()
	{
		// Stays null if setup fails, so the finally block stops only a server that was started.
		GameServer server = null;
		try
		{
			Campaign(0);
			server = TestGame.StartServer();
			Run("click MainMenu/btCampaign", "wait 1", "click ClashMobs/paint_week", "wait 1", "click ClashMob/btPlay", "wait 1");
			cSettings.BattleLength = 4f;
			Run("click Versus/btStart");
			PlayBattle(true);
			// The coverage is floored to a whole percent, so 0.237 gives 23.
			int pct = Mathf.FloorToInt(cGame.PaintMap.GetColorCoveragePct(cPaintMap.GetColorOfHuman()) * 100);
			Assert.Contains("YOU HAVE COMPLETED " + pct + " PERCENT", Show("ScrClashMobResult"));
			Assert.Contains(1, GameState.Data.PlayedClashMobs);
			Run("wait 3");
			// After the wait, the mob's progress has grown from 12500 by exactly that percent.
			Assert.Equal(12500 + pct, ScrClashMob.CurrentClashMob.ScoreCurrent);
			// The service must report the same progress for the mob.
			string mobs = await new System.Net.Http.HttpClient().GetStringAsync(server.Url + "clashmobs?data=paint_week");
			Assert.Contains("Current=" + (12500 + pct), mobs);
		}
		finally { server?.Stop(); }
	}
}
