using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static TestGame;

public class StoreTests
{
	static bool On(string path) { return Program.Find("UI Root").transform.Find(path).gameObject.activeInHierarchy; }
	static string Coins() { return Program.Find("Store/Coins").GetComponent<UILabel>().text; }

	// Buy a combo with coins (too few opens the buy-coins page), buy another and equip the first,
	// unlock the CH pack with coins; in-app purchases answered unpaid and restore change nothing.
	[Fact]
	public void StoreBuysEquipsUnlocksAndIapStaysUnpaid()
	{
		TestGame.FreshPrefs();
		Program.Start();
		GameState.Data.NumCoins = 2500;
		Run("click MainMenu/btStore", "wait 1", "click Combo2/btBuy");
		Assert.Equal("500", Coins());
		Run("click Combo1/btBuy");		// 500 left: too few
		Assert.True(On("Store/BuyCoins"));
		Assert.False(On("Store/Combos"));
		Assert.Equal(500, GameState.Data.NumCoins);
		Assert.Equal(new[] { 1 }, GameState.Data.UnlockedCombos);
		Assert.Equal(1, GameState.Data.CurrentCombo);

		GameState.Data.NumCoins = 21500;
		Run("click btCombos", "click Combo1/btBuy");
		Assert.True(On("Store/Combos/Combo1/Equipped"));
		Assert.True(On("Store/Combos/Combo2/btEquip"));
		Run("click Combo2/btEquip");
		Assert.Equal(1, GameState.Data.CurrentCombo);
		Assert.True(On("Store/Combos/Combo1/btEquip"));
		Assert.True(On("Store/Combos/Combo2/Equipped"));
		Assert.True(On("Store/Combos/Combo3/RequiredLevel"));

		Run("click btCharacters", "click PackCH/btBuy");
		Assert.True(GameState.Data.HasAchievedToken("PACK_CH"));
		Assert.True(On("Store/Characters/PackCH/Bought"));
		Assert.Equal("500", Coins());

		Run("click btMaps", "click FullGame/btBuy");
		Assert.True(On("Store/Maps/FullGame/btBuy"));
		Run("click btCoins", "click Coins4", "click btRestore");
		Assert.Equal(500, GameState.Data.NumCoins);
		Assert.False(GameState.Data.HasAchievedToken("FULL_GAME"));
		Assert.Equal("500", Coins());

		// Only a paid answer (test code alone can give one) adds coins and refreshes the label.
		UnityPurchasing.TestPaid = true;
		Run("click Coins1");
		Assert.Equal(40500, GameState.Data.NumCoins);
		Assert.Equal("40500", Coins());
	}

	static string Text(string path) { return Program.Find(path).GetComponent<UILabel>().text; }

	// Level 5's pay wall shows stars, coins and levels; too few coins opens the store, coins
	// earned in the game unlock it; the full-game wall's in-app purchase, answered unpaid, unlocks nothing.
	[Fact]
	public void PayWallUnlocksWithEarnedCoinsOnly()
	{
		TestGame.FreshPrefs();
		Program.Start();
		GameState.Data.NumCoins = 3000;
		Run("click MainMenu/btCampaign", "wait 1", "click Level5/Button", "wait 1");
		Assert.True(On("PayWall"));
		Assert.Equal("0", Text("PayWall/NumStars"));
		Assert.Equal("3000", Text("PayWall/NumCoins"));
		Assert.Equal("4", Text("PayWall/RequiredLevels"));
		Run("click PayWall/btUnlockCoins", "wait 1");
		Assert.True(On("Store"));
		Assert.False(On("PayWall"));
		Assert.False(GameState.Data.HasAchievedToken("LEVEL5_UNLOCKED"));

		GameState.Data.NumCoins = 6000;
		Run("click Store/btBack", "wait 1", "click MainMenu/btCampaign", "wait 1", "click Level5/Button", "wait 1");
		Assert.Equal(1f, Program.Find("PayWall").GetComponent<UIPanel>().alpha);	// seen again after its exit faded it out
		Run("click PayWall/btUnlockCoins", "wait 1");
		Assert.True(GameState.Data.HasAchievedToken("LEVEL5_UNLOCKED"));
		Assert.Equal(1000, GameState.Data.NumCoins);
		Assert.False(On("PayWall"));
		Run("click Level5/Button", "wait 1");
		Assert.True(On("Versus"));
		Assert.False(On("PayWall"));

		Run("click Versus/btBack", "wait 1", "click Campaign/btBack", "wait 1", "click MainMenu/btFullGame", "wait 1", "click PayWallFullGame/btBuy", "wait 1");
		Assert.True(On("PayWallFullGame"));
		Assert.False(GameState.Data.HasAchievedToken("FULL_GAME"));
		Run("click PayWallFullGame/btClose", "wait 1");
		Assert.False(On("PayWallFullGame"));
		Assert.True(On("MainMenu/btFullGame"));
	}

	// The pay wall passes by itself (and remembers it) once the stars and the four levels are there;
	// the full-game button hides once its token is achieved.
	[Fact]
	public void PayWallConditionsAndLiteSwitch()
	{
		TestGame.FreshPrefs();
		for (int i = 1; i <= 4; i++) GameState.Data.MyData.SetLevelScore(i, 10000);
		GameState.Data.AddAchievedToken("FULL_GAME");
		Program.Start();
		Assert.False(On("MainMenu/btFullGame"));
		Run("click MainMenu/btCampaign", "wait 1", "click Level5/Button", "wait 1");
		Assert.False(On("PayWall"));
		Assert.True(On("Versus"));
		Assert.True(GameState.Data.HasAchievedToken("LEVEL5_UNLOCKED"));
	}
}
