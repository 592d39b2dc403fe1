using Xunit;
using static TestGame;

public class GameStateTests
{
	// The coins left and a combo bought (and so equipped) in the store are still there after a new start.
	[Fact]
	public void BoughtComboSurvivesANewStart()
	{
		FreshPrefs();
		Program.Start();
		GameState.Data.NumCoins = 2500;
		Run("click MainMenu/btStore", "wait 1", "click Combo2/btBuy");

		ReloadSavedGame();
		Program.Start();
		Run("click MainMenu/btStore", "wait 1");
		Assert.Equal(500, GameState.Data.NumCoins);
		Assert.Equal(new[] { 1 }, GameState.Data.UnlockedCombos);
		Assert.True(Program.Find("Store/Combos/Combo2/Equipped").activeInHierarchy);
	}
}
