// The rules a battle rests on: winner, checkpoints, the 25% end, ink, pick-up score and combo,
// who knocks whom, tournament points and the 9-point win, restart.
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class BattleRulesTests
{
	/// <summary>
	/// Acts only on the players listed when it is called, so the tests call it again after a
	/// restart, a new battle or a frame that should let players move.
	/// </summary>
	static void Freeze() { foreach (cPlayer p in cGame.Players) p.SpeedScale = 0; }	// nobody moves or paints
	/// <summary>
	/// Sets a colour's pixel count directly without painting anything, so rankings and percentages
	/// follow these numbers alone; against a full map of 262144 pixels, 65536 is exactly 25%.
	/// </summary>
	static void Cover(int color, int pixels) { cGame.PaintMap.aColorCoverage[color] = pixels; }

	[Fact]
	public void TheGreatestCoverWinsAndCampaignOpensWinOrLose()
	{
		Battle("Length=60,Modality=MORE_COVER_IN_TIME" + Human + Cpu(5) + Cpu(3), session: eSessionType.CAMPAIGN);
		Freeze();
		// Colour 5 beats colour 3 by a single pixel, and the human (colour 1) comes last, so the
		// campaign shows its lose screen.
		Cover(1, 1000); Cover(5, 2000); Cover(3, 1999);
		cGame.GameType.GameOver();
		Assert.Equal(5, cGame.GameType.LastWinnerColor);
		Assert.True(cGame.Game.scr_Campaign_Loose.activeSelf && !cGame.Game.scr_Campaign_Win.activeSelf && !cGame.Game.scr_HUD.activeSelf);
		// Game over leaves no player with power-up slots.
		Assert.All(cGame.Players, p => Assert.Empty(p.PowerUpSlots));

		cGame.Game.scr_Campaign_Loose.SetActive(false);
		// The same scene is played again after the lose screen is hidden, and 4.6 s covers the
		// countdown before play starts.
		cGame.Game.StartBattle();
		Engine.Run(4.6f);
		Freeze();
		Cover(1, 3000); Cover(5, 3000);	// a tie goes to the lower colour
		cGame.GameType.GameOver();
		Assert.Equal(1, cGame.GameType.LastWinnerColor);
		Assert.True(cGame.Game.scr_Campaign_Win.activeSelf);
	}

	[Fact]
	public void CheckpointsAddRankPointsEveryQuarter()
	{
		Battle("Length=10,Modality=MORE_COVER_IN_TIME" + Human + Cpu(5));
		Freeze();
		// A quarter and a half of the 262144-pixel map give coverages of 0.25 and 0.5.
		Cover(1, 262144 / 4); Cover(5, 262144 / 2);
		int[] scores = new int[2];
		// The 330-frame cap only guards the loop; the battle should end by itself first.
		for (int f = 0; f < 330 && cGame.GameType.IsPlaying; f++)
		{
			Engine.Frame();
			// Any change to the human's score during the battle must come from a checkpoint.
			if (P(0).Score != scores[0]) Assert.Equal(ScoreType.CHECKPOINT, P(0).LastScoreType);
			// Copied after the check so the next frame compares against this frame's scores.
			scores = cGame.Players.Select(p => p.Score).ToArray();
		}
		Assert.False(cGame.GameType.IsPlaying);
		Assert.Equal(new[] { 4 * 375, 4 * 750 }, scores);	// (int)(1500 * coverage) at 2, 4, 6 and 8 s
	}

	[Fact]
	public void FirstCoverPercentEndsAtTwentyFivePercent()
	{
		Battle("Length=10,Modality=FIRST_COVER_PERCENT" + Human + Cpu(5));
		Engine.Run(5f);
		// Five seconds in, play has begun and exactly one power-up spawner exists.
		Assert.Single(cGame.GameType.PowerUpSpawners);
		Run("click BtnPause");
		Run("click BtnRestart");	// a restart waits for the countdown, without the old spawner
		Assert.False(cGame.GameType.IsPlaying);
		Assert.Empty(cGame.GameType.PowerUpSpawners);
		Engine.Run(4.6f);
		Freeze();
		// 65535 pixels is one short of a quarter of the map, so the battle must go on.
		Cover(5, 65535);
		Engine.Frame();
		Assert.True(cGame.GameType.IsPlaying);
		Assert.Equal(0.5f, cGame.GameType.GetTimeLefting());
		// Ten more seconds, as long as the whole battle length, still do not end this modality.
		Engine.Run(10f);	// no time limit
		Assert.True(cGame.GameType.IsPlaying);
		// 65536 pixels reaches exactly 25%, so the next frame ends the battle with colour 5 as
		// winner.
		Cover(5, 65536);
		Engine.Frame();
		Assert.False(cGame.GameType.IsPlaying);
		Assert.Equal(5, cGame.GameType.LastWinnerColor);
	}

	[Fact]
	public void InkDrainsOnTheGroundInInkSurvivalOnly()
	{
		Battle("Length=60,Modality=INK_SURVIVAL" + Human + Cpu(5) + Cpu(3));
		Freeze();
		// Lifted off the ground, this player's ink must not drain.
		P(1).mTransform.position += Vector3.up * 5;	// in the air
		float air = P(1).InkAvailableTime;
		Engine.Run(1f);
		Assert.Equal(air, P(1).InkAvailableTime);
		Engine.Run(4.5f);
		// The grounded human's tank is empty after 5.5 s.
		Assert.Equal(0f, P(0).InkAvailableTime);

		// A crash hands the fuller tank's ink to both.
		P(0).SpeedScale = 1;
		// Players one unit apart collide on the next frame, and the human moves again so the crash
		// counts.
		P(0).mTransform.position = new Vector3(50, 0, 50);
		P(1).mTransform.position = new Vector3(50, 0, 51);
		Engine.Frame();
		// The human's empty tank now holds what the airborne player's tank held.
		Assert.Equal(air, P(0).InkAvailableTime);

		Battle("Length=60,Modality=MORE_COVER_IN_TIME" + Human + Cpu(5));
		// Outside ink survival, every tank still holds at least 5 s of ink after 6 s.
		Engine.Run(6f);
		Assert.All(cGame.Players, p => Assert.True(p.InkAvailableTime >= 5f));
	}

	[Fact]
	public void PickingScoresTwoHundredAndThreeHundredForACombo()
	{
		// A power-up name no spawner has is left out of a campaign battle's spawners.
		Battle("Length=60,Modality=MORE_COVER_IN_TIME,PowerUps=('Bomb','Paint Gun')" + Human + Cpu(5), session: eSessionType.CAMPAIGN);
		Freeze();
		Engine.Run(5.2f);
		// Only the Bomb spawner exists, because the Paint Gun name was left out.
		Assert.Equal("Bomb", Assert.Single(cGame.GameType.PowerUpSpawners).GetPowerUpName());
		// Removed so the only spawners picked are the ones this test creates.
		cGame.GameType.DestroyAllPowerUpSpawners();

		int[] expected = { 0, 0 };
		// A player's second pick in a row scores 300 as a combo, and a pick by the other player in
		// between makes the next pick a plain 200. The totals run {200,0}, {500,0}, {500,200},
		// {700,200} and {1000,200}.
		foreach (var pick in new[] { new[] { 0, 200 }, new[] { 0, 300 }, new[] { 1, 200 }, new[] { 0, 200 }, new[] { 0, 300 } })
		{
			cPowerUpSpawner s = cGameType.SpawnPowerUpSpawner(Kit.PowerUps.Length - 1, new Vector3(20, 0, 20)).GetComponent<cPowerUpSpawner>();
			// One frame lets the new spawner settle before it is picked.
			Engine.Frame();
			s.OnPicked(P(pick[0]));
			expected[pick[0]] += pick[1];
			Assert.Equal(expected, cGame.Players.Select(p => p.Score));
			Assert.Equal(pick[1] == 300 ? ScoreType.POWERUP_COMBO : ScoreType.POWERUP_PICKED, P(pick[0]).LastScoreType);
		}
		// All five picks are counted.
		Assert.Equal(5, cGame.GameType.NumPickedPowerUps);
	}

	[Fact]
	public void EqualsKnockEachOtherSameColourPushesApart()
	{
		Battle("Length=60,Modality=MORE_COVER_IN_TIME" + Cpu(3) + Cpu(4) + Cpu(5) + Cpu(5));
		Freeze();
		// Players 0 and 1 (colours 3 and 4) are one unit apart, and so are players 2 and 3 (both
		// colour 5).
		float[,] at = { { 50, 80 }, { 51, 80 }, { 80, 20 }, { 81, 20 } };
		for (int i = 0; i < 4; i++) { P(i).SpeedScale = 1; P(i).mTransform.position = new Vector3(at[i, 0], 0, at[i, 1]); }
		Engine.Frame();
		Assert.Equal(new[] { 0, 0, 0, 0 }, cGame.Players.Select(p => p.Score));
		// Only the two different colours are knocked into recovery; the same-coloured pair is not.
		Assert.Equal(new[] { true, true, false, false }, cGame.Players.Select(p => p.RecoveryTimeLefting > 0));
		// The same-coloured pair, placed one unit apart, ends up more than 1.5 units apart.
		Assert.True(Vector3.Distance(P(2).mTransform.position, P(3).mTransform.position) > 1.5f);

		// While a third colour holds a power-up, both of an even crash score for hitting.
		Freeze();
		// Player 2 is the third colour and now holds a power-up, which makes the next even crash
		// score.
		P(2).SpawnPowerUp(System.Array.IndexOf(Kit.PowerUps, "Double Size"));
		Engine.Frame();
		for (int i = 0; i < 2; i++) { P(i).SpeedScale = 1; P(i).VerticalVelocity = 0; P(i).mTransform.position = new Vector3(at[i, 0], 0, at[i, 1]); }
		Engine.Frame();
		Assert.Equal(new[] { 100, 100 }, new[] { P(0).Score, P(1).Score });
		Assert.Equal(ScoreType.HIT_PLAYER_WITH_POWERUP, P(0).LastScoreType);
	}

	[Fact]
	public void TournamentPointsNeverBelowZeroAndNinePointsWin()
	{
		Battle("Length=4,Modality=MORE_COVER_IN_TIME" + Cpu(1) + Cpu(2) + Cpu(3) + Cpu(4) + Cpu(5));
		Freeze();
		// Colour c gets 1000·c pixels, so colour 5 ranks first and colour 1 last.
		for (int c = 1; c <= 5; c++) Cover(c, 1000 * c);
		Engine.Run(4f);
		byte[] total = scrTournamentScore.Instance.ColorPositionInTournament;
		Assert.Equal(new[] { 0, 0, 1, 2, 3 }, total.Skip(1).Take(5).Select(b => (int)b));	// 3, 2, 1, 0, then -1 but never below 0
		// With at most 3 points after one battle, nobody has won yet.
		Assert.False(scrTournamentScore.Instance.WinnerLabel.gameObject.activeSelf);

		// Colour 5 gets 7 points, so the points from the next screen carry it to the nine-point
		// win.
		total[5] = 7;
		cGame.Game.StartTournamentScreen();
		Assert.Equal("YELLOW WON", Program.Find("Toogleable/WinnerLabel").GetComponent<UILabel>().text);	// moved onto the winner's bar
		Assert.All(total, b => Assert.Equal(0, b));	// the tournament starts over
		Assert.True(Program.Find("BtnMainMenu_Winner").activeSelf);
		// The winner's main-menu button replaces the normal one.
		Assert.False(scrTournamentScore.Instance.BtnMainMenu_Normal.activeSelf);
	}

	[Fact]
	public void RestartFromPausePlaysAgain()
	{
		Battle("Length=60,Modality=MORE_COVER_IN_TIME" + Human + Cpu(5));
		Engine.Run(2f);
		Run("click BtnPause", "click BtnRestart");
		// After a restart entered from the pause screen, time runs at normal speed.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(cGame.GameType.IsPlaying);
		Assert.True(cGame.Game.scr_CountDown.activeSelf && !cGame.Game.scr_Pause.activeSelf);
		Assert.All(cGame.Players, p => Assert.Equal(0, p.Score));
		// The restart clears the human's paint from the map.
		Assert.Equal(0, cGame.PaintMap.GetColorCoverage(1));
		Engine.Run(4.6f);
		Assert.True(cGame.GameType.IsPlaying && cGame.Game.scr_HUD.activeSelf);
	}
}
