// A more-cover-in-time battle of a keyboard human and a computer player, played through the battle scene's objects.
using UnityEngine;
using Xunit;

public class BattleTests
{
	[Fact]
	public void MoreCoverInTimeBattleEndsOnTheTournamentScreen()
	{
		TestGame.FreshPrefs();
		Program.Start();
		cSettings.DeSerialize("Length=75,Modality=MORE_COVER_IN_TIME,Level=US_Notebook"
			+ ",Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=1, AI=HUMAN_1, Mesh=0, Name='PLAYER1')"
			+ ",Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=5, AI=AI_NORMAL, Mesh=1, Name='CPU')");
		cSettings.SessionType = eSessionType.BATTLE;
		Engine.LoadScene("US_Notebook");
		Engine.Run(2f);
		Assert.Equal(1, cSettings.NumPlayedBattlesToday);	// one battle started, counted once
		Assert.Equal("75 SECONDS", Program.Find("MCT_mode/Text2/Label").GetComponent<UILabel>().text);
		Assert.All(cGame.Players, p => Assert.Equal(new Color(p.MyColor.r / 255f, p.MyColor.g / 255f, p.MyColor.b / 255f, 0.5f), p.PlayerMesh.Find("BigBrush").GetComponent<Renderer>().material.color));

		// The countdown ends at about 4.5 s; the keyboard human then steers in circles.
		Input.SetAxis("Horizontal", 1f);
		Engine.Run(77f);
		Assert.True(cGame.GameType.IsPlaying);
		cGame.PaintMap.DrawCapsule(100, 300, 100, 200, 10, cPaintMap.GetColorFromIndex(1));	// drawn downwards
		Assert.Equal(1, cGame.PaintMap.GetColorIndex(100, 250));
		Assert.All(cGame.Players, p => Assert.True(cGame.PaintMap.GetColorCoveragePct(p.ColorIndex) > 0.01f));
		Assert.All(cGame.Players, p => Assert.True(p.Score > 0));	// the checkpoints' rank points
		Engine.Run(2f);
		Assert.False(cGame.GameType.IsPlaying);
		Assert.True(cGame.GameType.CurrentTime >= 75f);

		string screen = Program.Show(Program.Find("MenuScreen_TournamentScore"));
		bool humanFirst = cGame.PaintMap.GetColorCoverage(1) > cGame.PaintMap.GetColorCoverage(5);
		Assert.Contains("Players/Bar1/Toogleable/PlayerName  label \"PLAYER1\"", screen);
		Assert.Contains("Players/Bar1/Toogleable/Lane/LabelScore/Label  label \"" + (humanFirst ? 1 : 2) + "\"", screen);
		Assert.Contains("Players/Bar2/Toogleable/Lane/LabelScore/Label  label \"" + (humanFirst ? 2 : 1) + "\"", screen);
	}
}
