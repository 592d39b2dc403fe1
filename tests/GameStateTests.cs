using Xunit;

public class GameStateTests
{
	// G2: coins, tokens, combos, a level score and the challenge score survive Save and a fresh load.
	[Fact]
	public void SavedGameSurvivesAFreshLoad()
	{
		string prefs = TestGame.FreshPrefs();
		GameState.Data.NumCoins = 1250;
		GameState.Data.AddAchievedToken("CH_PACK");
		GameState.Data.UnlockedCombos.Add(4);
		GameState.Data.CurrentCombo = 4;
		GameState.Data.MyData.SetLevelScore(3, 4200);
		GameState.Data.MyData.CurrentChallengeScore = 777;
		GameState.Save();

		TestGame.FreshPrefs();
		Assert.Equal(0, GameState.Data.NumCoins);
		UnityEngine.PlayerPrefs.Folder = prefs;
		typeof(GameState).GetField("_Data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

		Assert.Equal(1250, GameState.Data.NumCoins);
		Assert.True(GameState.Data.HasAchievedToken("CH_PACK"));
		Assert.False(GameState.Data.HasAchievedToken("OTHER"));
		Assert.Contains(4, GameState.Data.UnlockedCombos);
		Assert.Equal(4, GameState.Data.CurrentCombo);
		Assert.Equal(4200, GameState.Data.MyData.GetLevelScore(3));
		Assert.Equal(-1, GameState.Data.MyData.GetLevelScore(2));
		Assert.Equal(777, GameState.Data.MyData.GetChallengeScore());
	}
}
