// The rules the campaign and its result screens rest on: stars, coins for new stars, boundary levels, the swamp chain, clash-mob caps.
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class CampaignRulesTests
{

	[Fact]
	public void StarsForAScore()
	{
		int[] t = { 1000, 3000, 6000 };
		Assert.Equal(new[] { 0, 1, 1, 2, 3, 3 }, new[] { -1, 1000, 2999, 3000, 6000, 90000 }.Select(s => cSettings.GetNumStarsForScore(s, t)));
	}

	[Fact]
	public void AWinBelowTheBestScoreGivesNoCoinsAndKeepsTheBest()
	{
		Campaign(0, 50000);
		PlayLevel(1, true);
		Assert.True(cGame.Players[cPaintMap.GetIndexOfHuman(0)].Score < 50000);
		Assert.Equal(0, GameState.Data.NumCoins);
		Assert.Equal(50000, GameState.Data.MyData.GetLevelScore(1));
		Assert.Equal("50000", Program.Find("All/BestScore").GetComponent<UILabel>().text);
		Assert.Equal(eCampaignBattleResult.WON, cSettings.CampaignBattleResult);
	}

	[Fact]	// the level after the last completed one is the boundary; coming back without a result changes nothing
	public void BoundaryLevelsShowWithoutAResult()
	{
		Campaign(0, 3000, 3000, 0);
		Run("click MainMenu/btCampaign", "wait 3");
		string map = Program.Show(Program.Find("Levels"));
		Assert.Contains("Level3/Shine", map);
		Assert.DoesNotContain("Level2/Shine", map);
		Assert.Contains("Level3/Enabled/Label", map);
		Assert.Contains("Level4/Disabled/CloudsG", map);
		Assert.Contains("Level3/Ways/To4  sprite Way slider 0.00", map);
		Assert.Contains("Level2/Ways/To3  sprite Way slider 1.00", map);
		Assert.Equal(1, GameState.Data.LastPlayedCampaignLevel);
	}

	[Fact]	// losing the second of two swamp levels clears both
	public void LosingInTheSwampResetsTheSwampChain()
	{
		Campaign(0, 3000, 3000, 5000);
		PlayLevel(4, false);
		Assert.Equal("US_IPAD", Engine.ActiveScene);
		Assert.True(Program.Find("SwampFailed").activeInHierarchy);
		Run("click ButtonMenu", "wait 4");
		TestGame.ReloadSavedGame();		// saved, as after a new start
		Assert.Equal(new[] { 3000, 3000, -1, -1 }, Enumerable.Range(1, 4).Select(GameState.Data.MyData.GetLevelScore));
		Assert.Equal(3, GameState.Data.LastPlayedCampaignLevel);
		Assert.Contains("Level3/Shine", Program.Show(Program.Find("Levels")));
	}

	[Fact]	// a victory counts one, capped at the target; a lost battle counts nothing and is not sent
	public void ClashMobVictoriesAreCappedAtTheTarget()
	{
		foreach (bool win in new[] { true, false })
		{
			Campaign(0);
			cClashMob mob = new cClashMob { ID = 7, Type = eClashMobType.VICTORIES, ScoreTarget = 10, ScoreCurrent = 10 };
			ScrClashMob.CurrentClashMob = mob;
			cSettings.DeSerialize("Length=4,Modality=MORE_COVER_IN_TIME,Level=US_Notebook,Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=1, AI=HUMAN_1, Mesh=0, Name='YOU'),Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=5, AI=AI_NORMAL, Mesh=1, Name='CPU')");
			cSettings.SessionType = eSessionType.CLASHMOB;
			Engine.LoadScene("US_Notebook");
			PlayBattle(win);
			Run("wait 3");
			Assert.Equal(win ? "VICTORY!" : "YOU HAVE LOST THE BATTLE", Program.Find("ScrClashMobResult/Title").GetComponent<UILabel>().text);
			Assert.Equal(10, mob.ScoreCurrent);
			Assert.Equal(win, GameState.Data.PlayedClashMobs.Contains(7));
		}
	}
}
