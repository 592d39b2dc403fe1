// B2-B12: the battle jobs, each played through the battle scene's objects as the host builds them.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleJobsTests
{
	const string Human = ",Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=1, AI=HUMAN_1, Mesh=0, Name='PLAYER1')";
	static string Cpu(int color, string ai = "AI_HARD", string radius = "NORMAL") { return ",Player=(Radius=" + radius + ", Speed=USE_RADIUS, Color=" + color + ", AI=" + ai + ", Mesh=1, Name='CPU" + color + "')"; }

	// Loads the battle scene for the descriptor and runs until the countdown has handed over to the HUD.
	public static void Battle(string desc, string scene = "US_Notebook", eSessionType session = eSessionType.BATTLE)
	{
		TestGame.FreshPrefs();
		Random.InitState(1);
		Program.Start();
		cSettings.DeSerialize(desc);
		cSettings.SessionType = session;
		Engine.LoadScene(scene);
		Engine.Run(4.6f);
		Assert.True(cGame.GameType.IsPlaying);
	}

	static cPlayer P(int i) { return cGame.Players[i]; }
	static int PowerUp(string name) { return System.Array.IndexOf(BattleScene.PowerUps, name); }

	[Fact]
	public void FirstCoverPercentEndsAtAQuarterOfTheMap()
	{
		Battle("Length=75,Modality=FIRST_COVER_PERCENT,Level=US_Palete" + Cpu(2, "AI_HARD", "BIG") + Cpu(6, "AI_NORMAL"), "US_Palete");
		for (int i = 0; i < 120 && cGame.GameType.IsPlaying; i++) Engine.Run(1f);
		Assert.False(cGame.GameType.IsPlaying);
		Assert.True(new[] { 2, 6 }.Max(c => cGame.PaintMap.aColorCoverage[c]) * 100 / 262144f >= 25f);
		Assert.True(cGame.Game.scr_TournamentScore.activeSelf);
	}

	[Fact]
	public void InkSurvivalStopsThePaintingOfPlayersWithoutInk()
	{
		Battle("Length=60,Modality=INK_SURVIVAL,Level=US_LCD" + Human + Cpu(4, "AI_EASY"), "US_LCD");
		Assert.True(cGame.Game.scr_CountDown.transform.Find("Sequence/IS_mode").gameObject.activeSelf);
		Input.SetAxis("Horizontal", 1f);
		Engine.Run(1f);
		Assert.True(P(0).HasInk());
		for (int i = 0; i < 60 && P(0).HasInk(); i++) Engine.Run(0.25f);
		Assert.True(cGame.GameType.CurrentTime > 5f && cGame.GameType.CurrentTime < 20f);
		Assert.False(P(0).HasInk());
		int covered = cGame.PaintMap.aColorCoverage[1];
		Engine.Run(2f);
		Assert.Equal(covered, cGame.PaintMap.aColorCoverage[1]);
	}
}
