using UnityEngine;
using Xunit;

public class MenuTests
{
	// M3: the battle setup's Start saves the chosen players, modality and level and opens that level.
	[Fact]
	public void BattleSetupStartOpensTheChosenLevel()
	{
		TestGame.FreshPrefs();
		Program.Start();
		foreach (string line in new[] { "click MainMenu/btBattle", "wait 1",
			"click Players/Player2", "click Players/Player2", "wait 1",		// activate slot 2, open its setup
			"click PlayerSetup/btDifficulty", "click PlayerSetup/Colors/Color3", "click PlayerSetup/btOK", "wait 1",
			"click BattleSetup/btLevel", "wait 1", "click LevelSetup/US_Levels/US_Palete", "wait 1",
			"click BattleSetup/Modality/btRight", "click BattleSetup/btStart" })
			Program.Run(line);

		Assert.Equal("US_Palete", Engine.ActiveScene);
		cSettings.DeSerialize(PlayerPrefs.GetString("BattleSettings", ""));
		Assert.Equal(eSceneName.US_Palete, cSettings.Scene);
		Assert.Equal(eGameModality.FIRST_COVER_PERCENT, cSettings.GameType);
		Assert.Equal(3, cSettings.PlayerDescriptors.Count);
		Assert.Equal(BrushCtrl.HUMAN_1, cSettings.PlayerDescriptors[0].CtrlType);
		Assert.Equal(BrushCtrl.AI_HARD, cSettings.PlayerDescriptors[1].CtrlType);
		Assert.Equal(3, cSettings.PlayerDescriptors[1].ColorIndex);
	}
}
