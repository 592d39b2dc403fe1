using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestGame;

public class MenuTests
{
	static bool Active(string name) { return Program.Find("UI Root").transform.Find(name).gameObject.activeSelf; }

	// After a load the menu opens the screen asked for, shows an ad once level 3 has a score, and
	// the battle button sets a battle session on the default set-up (campaign off) and opens the local battle screen.
	[Fact]
	public void MenuStartOpensAskedScreenAdAndSavedSettings()
	{
		TestGame.FreshPrefs();
		List<string> log = new List<string>();
		Debug.Output = log.Add;
		GameState.Data.MyData.SetLevelScore(3, 500);
		cSettings.ScreenToOpenAfterLoad = eMenuScenes.Campaign_Map;
		Program.Start();
		Assert.True(Active("Campaign"));
		Assert.False(Active("MainMenu"));
		Assert.Single(log, "Ad shown");

		TestGame.FreshPrefs();		// level 3 not played: no ad
		log.Clear();
		Debug.Output = log.Add;
		Program.Start();
		Assert.DoesNotContain("Ad shown", log);
		Assert.True(Active("MainMenu"));
		PlayerPrefs.SetString("BattleSettings", "Length=45,Modality=INK_SURVIVAL,Level=US_LCD");	// the saved battle is Presets/Last's
		cSettings.SessionType = eSessionType.CAMPAIGN;
		cSettings.BattleLength = 75f;
		Run("click MainMenu/btBattle");
		Assert.Equal(eSessionType.BATTLE, cSettings.SessionType);
		Assert.Equal(75f, cSettings.BattleLength);
		Assert.Equal(eSceneName.US_Notebook, cSettings.Scene);
		Assert.True(Active("BattleSetup"));
		Assert.False(Active("MainMenu"));
		Run("click BattleSetup/btBack", "wait 1", "click MainMenu/btBattle", "wait 1");
		Assert.True(Active("BattleSetup"));
		Assert.Equal(1f, Program.Find("BattleSetup").GetComponent<UIPanel>().alpha);	// seen again, not left faded out
	}

	// Camera-type label toggles, suggestions open a mail, the social button opens the login screen
	// signed out and the friends once signed in, Escape goes back, and Escape on the main menu quits.
	[Fact]
	public void MainMenuCameraSuggestionsSocialAndQuit()
	{
		TestGame.FreshPrefs();
		cSettings.CameraType = cCamera.eCameraType.TYPE_3D;
		Program.Start();
		List<string> log = new List<string>();
		Debug.Output = log.Add;
		bool quit = false;
		System.Action onQuit = () => quit = true;
		Application.Quitting += onQuit;
		try
		{
			Run("click btCamera");
			Assert.Equal("2D", Program.Find("btCamera/Label").GetComponent<UILabel>().text);
			Assert.Equal(cCamera.eCameraType.TYPE_2D, cSettings.CameraType);
			Run("click btCamera");
			Assert.Equal("3D", Program.Find("btCamera/Label").GetComponent<UILabel>().text);
			Run("click btSuggestions");
			Assert.Contains(log, l => l.Contains("mailto:"));
			Run("click MainMenu/btSocial", "wait 1");
			Assert.True(Active("Login"));
			Assert.False(Active("Friends"));
			Run("click Login/btLogin", "wait 2", "key Escape", "wait 1");		// signed in: social opens the friends
			Assert.True(Active("MainMenu"));
			Run("click MainMenu/btSocial", "wait 1");
			Assert.True(Active("Friends"));
			Assert.False(Active("Login"));
			Run("key Escape", "wait 1");
			Assert.True(Active("MainMenu"));
			Assert.False(quit);
			Run("key Escape");
			Assert.True(quit);
		}
		finally
		{
			Application.Quitting -= onQuit;
		}
	}

	// The battle setup's Start saves the chosen players, modality and level and opens that level.
	[Fact]
	public void BattleSetupStartOpensTheChosenLevel()
	{
		TestGame.FreshPrefs();
		Program.Start();
		Run("click MainMenu/btBattle", "wait 1",
			"click Players/Player2", "click Players/Player2", "wait 1",		// activate slot 2, open its setup
			"click PlayerSetup/btDifficulty", "click PlayerSetup/Colors/Color3", "click PlayerSetup/btOK", "wait 1");
		Assert.Equal(1f, Program.Find("Players/Player2").GetComponent<UISprite>().alpha);				// active: full
		Assert.Equal(35 / 255f, Program.Find("Players/Player2/PlayerMesh/Small").GetComponent<UISprite>().alpha, 3);	// its empty sizes keep their colour
		Assert.Equal(0.15f, Program.Find("Players/Player3").GetComponent<UISprite>().alpha, 3);			// inactive: dim
		Run("click BattleSetup/btLevel", "wait 1", "click LevelSetup/US_Levels/US_Palete", "wait 1",
			"click BattleSetup/Modality/btRight", "click BattleSetup/btStart");

		Assert.Equal("US_Palete", Engine.ActiveScene);
		cSettings.DeSerialize(PlayerPrefs.GetString("BattleSettings", ""));
		Assert.Equal(eSceneName.US_Palete, cSettings.Scene);
		Assert.Equal(eGameModality.FIRST_COVER_PERCENT, cSettings.GameType);
		Assert.Equal(3, cSettings.PlayerDescriptors.Count);
		Assert.Equal(BrushCtrl.HUMAN_1, cSettings.PlayerDescriptors[0].CtrlType);
		Assert.Equal(BrushCtrl.AI_HARD, cSettings.PlayerDescriptors[1].CtrlType);
		Assert.Equal(3, cSettings.PlayerDescriptors[1].ColorIndex);
	}

	// InitializeBattleSetup keeps local humans in the slot of their control and fills the rest in
	// list order with eight entries; a preset with an empty value loads the last saved setup.
	[Fact]
	public void BattleSetupKeepsSlotOrderAndEmptyPresetLoadsLast()
	{
		TestGame.FreshPrefs();
		Program.Start();
		Run("click MainMenu/btBattle", "wait 1");
		PlayerPrefs.SetString("BattleSettings", "Length=60,Modality=INK_SURVIVAL,Level=US_LCD"
			+ ",Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=4, AI=AI_EASY, Mesh=0, Name='A')"
			+ ",Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=2, AI=HUMAN_3, Mesh=0, Name='H3')"
			+ ",Player=(Radius=BIG, Speed=USE_RADIUS, Color=6, AI=AI_NORMAL, Mesh=0, Name='B')");
		Run("click Presets/Last");
		List<cPlayerDescriptor> p = cSettings.PlayerDescriptors;
		Assert.Equal(8, p.Count);
		Assert.Equal(BrushCtrl.AI_EASY, p[0].CtrlType);
		Assert.Equal(BrushCtrl.AI_NORMAL, p[1].CtrlType);
		Assert.Equal(BrushCtrl.HUMAN_3, p[2].CtrlType);
		Assert.Equal(6, p[1].ColorIndex);
		Assert.False(p[3].bActive);
		Assert.Equal(eGameModality.INK_SURVIVAL, cSettings.GameType);
		Assert.Equal("US_LCD", Program.Find("BattleSetup/btLevel").GetComponent<UISprite>().spriteName);
		Assert.Equal("INK SURVIVAL", Program.Find("Modality/List/Root").GetComponentInChildren<UILabel>().text);

		// Clicking past the last modality keeps the last one, its arrow dimmed.
		Run("click Modality/btRight");
		Assert.Equal(eGameModality.INK_SURVIVAL, cSettings.GameType);
		Assert.Equal(0.5f, Program.Find("Modality/btRight").GetComponent<UISprite>().color.a);
		Run("click Modality/btLeft");
		Assert.Equal(eGameModality.FIRST_COVER_PERCENT, cSettings.GameType);
	}

	// The difficulty button swaps human and computer by slot (slots 5-8 stay computer); colour and
	// size choices go to the slot's player and its preview.
	[Fact]
	public void PlayerSetupDifficultyColourAndSize()
	{
		TestGame.FreshPrefs();
		Program.Start();
		Run("click MainMenu/btBattle", "wait 1", "click Players/Player3", "click Players/Player3", "wait 1");
		cPlayerDescriptor p = cSettings.PlayerDescriptors[2];
		UILabel label = Program.Find("PlayerSetup/btDifficulty/Label").GetComponent<UILabel>();
		Assert.Equal("HUMAN", label.text);
		Run("click PlayerSetup/btDifficulty");
		Assert.Equal("AI", label.text);
		Run("click PlayerSetup/btDifficulty");
		Assert.Equal(BrushCtrl.HUMAN_3, p.CtrlType);
		Run("click PlayerSetup/Colors/Color7", "click PlayerSetup/SizeSmall");
		Assert.Equal(ePlayerRadius.SMALL, p.Radius);
		Assert.Equal("Color7", Program.Find("SelectionMarker").transform.parent.name);
		Assert.Equal((Color)cPaintMap.GetColorFromIndex(7), Program.Find("SizeSmall/Mesh").GetComponent<UISprite>().color);
		Assert.NotEqual((Color)cPaintMap.GetColorFromIndex(7), Program.Find("SizeBig/Mesh").GetComponent<UISprite>().color);

		// The CH brushes stay locked after an unpaid purchase; a paid one unlocks them and is saved.
		Run("click PlayerSetup/btBrush", "wait 1", "click BrushSetup/CH_Locked/btBuyPack");
		Assert.True(Active("BrushSetup/CH_Locked"));
		Assert.False(Active("BrushSetup/CH_Brushes"));
		UnityEngine.Purchasing.UnityPurchasing.TestPaid = true;
		Run("click BrushSetup/CH_Locked/btBuyPack");
		TestGame.ReloadSavedGame();
		Assert.True(GameState.Data.HasAchievedToken("PACK_CH"));
		Run("click BrushSetup/btBack", "wait 1", "click PlayerSetup/btBrush", "wait 1", "click CH_Brushes/CH_Panda", "wait 1");
		Assert.Equal(ePlayerMesh.CH_Panda, p.MeshType);
		Assert.True(Active("PlayerSetup"));
		Assert.Equal("Player_CH_Panda", Program.Find("SizeSmall/Mesh").GetComponent<UISprite>().spriteName);

		Run("click PlayerSetup/btOK", "wait 1", "click Players/Player6", "click Players/Player6", "wait 1", "click PlayerSetup/btDifficulty");
		Assert.Equal(BrushCtrl.AI_HARD, cSettings.PlayerDescriptors[5].CtrlType);
	}
}
