// The battle's features, each played through the battle scene's objects as the host builds them.
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class BattleFeatureTests
{
	/// <summary>
	/// Index of a power-up by its name in Kit.PowerUps; a name missing there gives -1, the same
	/// value the asserts below expect for an empty slot.
	/// </summary>
	static int PowerUp(string name) { return System.Array.IndexOf(Kit.PowerUps, name); }

	[Fact]
	public void FirstCoverPercentEndsAtAQuarterOfTheMap()
	{
		Battle("Length=75,Modality=FIRST_COVER_PERCENT,Level=US_Palete" + Cpu(2, "AI_HARD", "BIG") + Cpu(6, "AI_NORMAL"), "US_Palete");
		// Runs in one-second steps for at most 120 seconds, so a battle that never ends fails the
		// assert below instead of hanging the test.
		for (int i = 0; i < 120 && cGame.GameType.IsPlaying; i++) Engine.Run(1f);
		Assert.False(cGame.GameType.IsPlaying);
		// Coverage counts become percent as times 100 over 262144, so at least one of colors 2 and
		// 6 must reach 65536 covered to make 25 percent.
		Assert.True(new[] { 2, 6 }.Max(c => cGame.PaintMap.aColorCoverage[c]) * 100 / 262144f >= 25f);
		Assert.True(cGame.Game.scr_TournamentScore.activeSelf);
	}

	[Fact]
	public void InkSurvivalStopsThePaintingOfPlayersWithoutInk()
	{
		Battle("Length=60,Modality=INK_SURVIVAL,Level=US_LCD" + Human + Cpu(4, "AI_EASY"), "US_LCD");
		Assert.True(cGame.Game.scr_CountDown.transform.Find("Sequence/IS_mode").gameObject.activeSelf);
		Input.SetAxis("Horizontal", 1f);
		// After one second of steering the brush still has ink, so the loop below measures how
		// long that ink lasts.
		Engine.Run(1f);
		Assert.True(P(0).HasInk());
		// Polls in quarter-second steps for up to 15 seconds; the next assert puts the moment the
		// ink ran out between 5 and 20 seconds of battle time.
		for (int i = 0; i < 60 && P(0).HasInk(); i++) Engine.Run(0.25f);
		Assert.True(cGame.GameType.CurrentTime > 5f && cGame.GameType.CurrentTime < 20f);
		Assert.False(P(0).HasInk());
		// With no ink left, two more seconds of movement must not add to the coverage of color
		// index 1.
		int covered = cGame.PaintMap.aColorCoverage[1];
		Engine.Run(2f);
		Assert.Equal(covered, cGame.PaintMap.aColorCoverage[1]);
	}

	[Fact]
	public void HudShowsCoverageScoreProgressAndMessages()
	{
		Battle("Length=20,Modality=MORE_COVER_IN_TIME,Level=US_IPAD" + Cpu(3, "AI_NORMAL") + Human, "US_IPAD");
		Input.SetAxis("Horizontal", 1f);
		Engine.Run(5f);		// past the first checkpoint at 4.5 s
		MenuScreen_HUD hud = MenuScreen_HUD.HUD;
		for (int i = 0; i < 2; i++)
			Assert.Equal((int)(0.3f * Screen.width * cGame.PaintMap.GetColorCoveragePct(P(i).ColorIndex) + 53), Program.Find("ColorBars/Bar" + (i + 1) + "/ColorBar").GetComponent<UIWidget>().width);
		Assert.True(P(1).Score > 0);
		Assert.Equal(P(1).Score.ToString(), hud.Object_Score.text);
		Assert.Equal("CHECKPOINT", hud.Label_NewScore.text);
		// Length=20, so the progress bar holds elapsed time over 20 seconds, checked to two
		// decimals.
		Assert.Equal(cGame.GameType.CurrentTime / 20f, hud.Object_LevelProgressBar.value, 2);

		// Spawning Extra Ink shows its name in upper case, with the message sprite tinted in
		// MyColor of that same player.
		P(1).SpawnPowerUp(PowerUp("Extra Ink"));
		Assert.Equal("EXTRA INK", Program.Find("PowerUpPickedMessage/Label").GetComponent<UILabel>().text);
		Assert.Equal((Color)P(1).MyColor, hud.Object_PowerUpPickedMessage.GetComponent<UISprite>().color);
		hud.ShowImpactEffect(new Vector3(50, 10, 50));
		// The impact label is drawn from these six words, so the test accepts any of them.
		Assert.Contains(Program.Find("Impact_Effect(Clone)/Label").GetComponent<UILabel>().text, new[] { "BAM!", "BANG!", "POW!", "POOF!", "ZAP!", "SPLAT!" });
		P(0).SpeedScale = P(1).SpeedScale = 0;	// nobody picks another power-up meanwhile
		Engine.Run(2.5f);
		Assert.False(hud.Object_PowerUpPickedMessage.activeSelf);
	}

	[Fact]
	public void HumanSteersByKeyboardAndMouseAndThrowsItsCombo()
	{
		Battle("Length=60,Modality=MORE_COVER_IN_TIME,Level=CH_Bamboo" + Human + Cpu(7, "AI_EASY", "SMALL"), "CH_Bamboo", setup: () => GameState.Data.CurrentCombo = 0);	// Bomb, Spray
		Assert.Equal(new[] { PowerUp("Bomb"), PowerUp("Spray") }, P(0).PowerUpSlots);
		Assert.Equal("Bomb", MenuScreen_HUD.HUD.PowerUp_HumanSlot.spriteName);
		// The yaw before steering; half a second of full right axis must turn the brush between 30
		// and 180 degrees, measured with DeltaAngle so wrapping at 360 does not matter.
		float yaw = P(0).mTransform.eulerAngles.y;
		Run("axis Horizontal 1");
		Engine.Run(0.5f);
		Assert.InRange(Mathf.DeltaAngle(yaw, P(0).mTransform.eulerAngles.y), 30f, 180f);
		Run("axis Horizontal 0");

		// Mouse: the brush heads for the point under the pointer.
		Vector3 target = new Vector3(80, 0, 80);
		// The screen point is taken before the brush moves; the mouse is pressed there and held
		// down through the next 1.5 seconds.
		Vector3 screen = Camera.main.WorldToScreenPoint(target);
		Run("mouse " + screen.x + " " + screen.y + " down");
		Assert.True(Vector3.Distance(target, P(0).mTransform.GetChild(0).Find("Direction/Target").position) < 15f);	// the camera follows the brushes
		float far = Vector3.Distance(target, P(0).mTransform.position);
		Engine.Run(1.5f);
		// In those 1.5 seconds the brush must come at least 10 units closer to the target.
		Assert.True(Vector3.Distance(target, P(0).mTransform.position) < far - 10f);
		Run("mouse 0 0 up");

		Run("button Jump");
		Engine.Run(0.3f);
		// Jump throws the first slot, which becomes -1; the thrown Bomb's clone turns active in
		// the power-up pool and the HUD moves on to Spray.
		Assert.Equal(new[] { -1, PowerUp("Spray") }, P(0).PowerUpSlots);
		Assert.True(Program.Find("Pool_PowerUps/Bomb(Clone)").activeSelf);
		Assert.Equal("Spray", MenuScreen_HUD.HUD.PowerUp_HumanSlot.spriteName);
		Run("click HumanSlot");
		Engine.Run(0.3f);
		// Clicking the HUD slot throws the remaining Spray, leaving both slots empty.
		Assert.Equal(new[] { -1, -1 }, P(0).PowerUpSlots);

		// A slot name no pool holds stays empty and is skipped.
		((cPlayerHuman)P(0)).SetPowerUpSlots(new[] { "Paint Gun", "Speed" });
		Run("button Jump");
		Engine.Run(0.3f);
		Assert.Equal(new[] { -1, -1 }, P(0).PowerUpSlots);
		// Jump threw the Speed slot, so SpeedScale doubles to 2 and both slots now read -1.
		Assert.Equal(2f, P(0).SpeedScale);

		// Two humans: each has a fire button and, on touch, a joystick on its half of the screen.
		Battle("Length=60,Modality=MORE_COVER_IN_TIME" + Human + ",Player=(Radius=BIG, Speed=USE_RADIUS, Color=2, AI=HUMAN_2, Mesh=2, Name='PLAYER2')", setup: () => GameState.Data.CurrentCombo = 1);
		Run("button BM_Fire1");
		Engine.Run(0.3f);
		Assert.Equal(-1, P(0).PowerUpSlots[0]);
		Assert.Equal(PowerUp("Spray"), P(1).PowerUpSlots[0]);
		Assert.Equal("Spray", Program.Find("Joystick2/ThrowPowerUp/PowerUp").GetComponent<UISprite>().spriteName);
		Run("click Joystick2/ThrowPowerUp");
		Engine.Run(0.3f);
		Assert.Equal(-1, P(1).PowerUpSlots[0]);
		for (int f = 0; f < 40; f++)
		{
			// Forty frames of one finger sliding right from x 900 to 1212 at y 360; with the
			// stub's 1280-pixel width this stays in the right half, and Joystick1 shows its thumb
			// and turns P(0) toward +x.
			Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(900 + f * 8, 360), phase = f == 0 ? TouchPhase.Began : TouchPhase.Moved } };
			Engine.Frame();
		}
		GameObject thumb = Program.Find("Joystick1/Thumb");
		Assert.True(thumb.activeSelf);
		Assert.True(P(0).mTransform.forward.x > 0.9f);	// the finger moved right
		Input.touches = new Touch[0];	// the finger is gone without an Ended phase
		Engine.Frame();
		Assert.False(thumb.activeSelf);
	}

	[Fact]
	public void ComputerPlayersWanderSeekPowerUpsAndThrowTheirSlots()
	{
		Battle("Length=30,Modality=MORE_COVER_IN_TIME,Level=CH_Lake" + Cpu(2, "AI_EASY") + Cpu(3, "AI_NORMAL", "SMALL") + Cpu(4, "AI_HARD", "BIG"), "CH_Lake", run: 2f);
		// Giving P(2) a single Speed slot lets the test check below that it gets thrown during the
		// battle.
		P(2).PowerUpSlots = new[] { PowerUp("Speed") };
		Engine.Run(2.6f);
		Vector3[] start = cGame.Players.Select(p => p.mTransform.position).ToArray();
		for (int f = 0; f < 450; f++)
		{
			Engine.Frame();
			// The 0.1 lets a brush that only touches a wall's side pass the check.
			foreach (cPlayer p in cGame.Players)	// never inside the walls at x 15 and 85 (z 37..63, radius 2)
				Assert.False(Mathf.Min(Mathf.Abs(p.mTransform.position.x - 15), Mathf.Abs(p.mTransform.position.x - 85)) < 2f + p.Radius - 0.1f && Mathf.Abs(p.mTransform.position.z - 50) < 13);
		}
		for (int i = 0; i < 3; i++)
		{
			Assert.True(Vector3.Distance(start[i], P(i).mTransform.position) > 1f);
			Assert.True(cGame.PaintMap.GetColorCoveragePct(P(i).ColorIndex) > 0.01f);
		}
		// At least one power-up was picked during those 450 frames.
		Assert.True(cGame.GameType.NumPickedPowerUps > 0);
		Assert.Equal(new[] { -1 }, P(2).PowerUpSlots);	// thrown in the battle's first half
		Assert.Equal(cGame.GameType.CurrentTime / 30f, MenuScreen_HUD.HUD.Object_LevelProgressBar.value, 2);	// a HUD without a human

		// Out of ink, a computer heads for a power-up however far; with ink, a wall just ahead turns it aside.
		cPowerUpSpawner spawner = null;
		// Waits up to 300 frames for any spawner that can be picked and keeps it in spawner.
		for (int f = 0; f < 300 && (spawner = cGame.GameType.PowerUpSpawners.FirstOrDefault(s => s.CanBePicked)) == null; f++) Engine.Frame();
		P(1).mTransform.position = new Vector3(50, 0, 95);
		P(2).mTransform.position = new Vector3(50, 0, 5);
		P(0).mTransform.position = new Vector3(50, 0, 50);
		P(0).InkAvailableTime = 0;
		P(1).bHasInk = P(2).bHasInk = false;	// nobody to chase instead
		Vector3 toSpawner = spawner.mTransform.position - P(0).mTransform.position;
		toSpawner.y = 0;
		// With no ink time of its own, P(0)'s desired direction must point at the spawner with a
		// dot above 0.9, that is within about 26 degrees.
		Assert.True(Vector3.Dot(P(0).GetDesiredDirection().normalized, toSpawner.normalized) > 0.9f);
		P(0).InkAvailableTime = 5;
		// With ink again, P(0) stands with 6 units between its edge and the side of the wall at x
		// 15, and the next line turns it to face +x, straight at the wall.
		P(0).mTransform.position = new Vector3(15 - (2 + P(0).Radius * P(0).RadiusScale + 6), 0, 50);
		P(0).mTransform.eulerAngles = new Vector3(0, 90, 0);
		// The desired direction must lie along the brush's right axis, either way round, so it
		// turns aside instead of driving on.
		Assert.True(Mathf.Abs(Vector3.Dot(P(0).GetDesiredDirection().normalized, P(0).mTransform.right)) > 0.99f);
	}

	[Fact]
	public void PowerUpSpawnerAppearsAndIsPickedByTheFirstPlayerInRange()
	{
		Battle("Length=75,Modality=MORE_COVER_IN_TIME,Level=CH_Parchment" + Human + Cpu(8, "AI_EASY"), "CH_Parchment");
		// No spawner by 4.5 seconds, exactly one by 5.1.
		Engine.Run(4.5f);
		Assert.Empty(cGame.GameType.PowerUpSpawners);
		Engine.Run(0.6f);
		cPowerUpSpawner spawner = Assert.Single(cGame.GameType.PowerUpSpawners);
		Assert.InRange(spawner.mTransform.position.x, 10f, 90f);
		// The HUD announces the coming power-up by its sprite name before the spawner can be
		// picked.
		Assert.Equal("PowerUp " + spawner.GetPowerUpName(), Program.Find("MenuScreen_HUD/PowerUpImage").GetComponent<UISprite>().spriteName);
		Assert.False(spawner.CanBePicked);
		Engine.Run(2.1f);	// the HUD's circle fills (1.5 s), then the spawner appears (0.5 s)
		Assert.True(spawner.CanBePicked);
		Assert.False(MenuScreen_HUD.HUD.PowerUp_Image.gameObject.activeSelf);

		// Moving P(0) onto the spawner gets it picked on the next frame; 0.4 seconds later the
		// score is 200 higher, the pick is counted and the spawner is inactive and off the list.
		P(0).mTransform.position = spawner.mTransform.position;
		int score = P(0).Score;
		Engine.Frame();
		Assert.True(spawner.GetComponent<Animation>().IsPlaying("Picked"));
		Engine.Run(0.4f);
		Assert.Equal(score + 200, P(0).Score);
		Assert.Equal(ScoreType.POWERUP_PICKED, P(0).LastScoreType);
		Assert.Equal(1, cGame.GameType.NumPickedPowerUps);
		Assert.False(spawner.gameObject.activeSelf);
		Assert.Empty(cGame.GameType.PowerUpSpawners);
	}

	[Fact]
	public void TheEightPowerUpsTakeEffect()
	{
		Battle("Length=120,Modality=MORE_COVER_IN_TIME,Level=CH_Temple" + Human + Cpu(5, "AI_HARD") + Cpu(6), "CH_Temple");
		// use spawns a power-up for P(0) and runs one frame so it takes hold; paints returns how
		// much the coverage of color c grows over t seconds.
		System.Action<string> use = n => { P(0).SpawnPowerUp(PowerUp(n)); Engine.Frame(); };
		System.Func<byte, float, int> paints = (c, t) => { int before = cGame.PaintMap.aColorCoverage[c]; Engine.Run(t); return cGame.PaintMap.aColorCoverage[c] - before; };
		Input.SetAxis("Horizontal", 1f);

		use("Time");	// stops the others for 4 s
		// Right after Time the first player keeps SpeedScale 1 and the other two drop to 0; they
		// are still 0 at 4.4 seconds and back to 1 by 4.9.
		Assert.Equal(new[] { 1f, 0f, 0f }, cGame.Players.Select(p => p.SpeedScale));
		Engine.Run(4.4f);
		Assert.Equal(0f, P(1).SpeedScale);
		Engine.Run(0.5f);
		Assert.Equal(new[] { 1f, 1f, 1f }, cGame.Players.Select(p => p.SpeedScale));
		P(1).SpeedScale = P(2).SpeedScale = 0;	// the others stand still from here on

		float ink = P(0).InkAvailableTime;
		use("Extra Ink");
		Assert.Equal(ink + 3f, P(0).InkAvailableTime);

		int narrow = paints(1, 1f);
		use("Double Size");
		Assert.Equal(2f, P(0).RadiusScale);
		// Double Size sets RadiusScale to 2, and one more second must paint more than twice what
		// the second before it painted.
		Assert.True(paints(1, 1f) > narrow * 2);

		P(2).bHasInk = false;	// none to steal from this one
		use("Ink Thief");	// the others' ink flies to the thief and comes back 7 s later
		Assert.False(P(1).HasInk() || P(2).HasInk());
		Assert.True(Program.Find("Pool_Misc/DropFollowPlayer(Clone)").activeSelf);
		Engine.Run(7.5f);
		// Ink Thief's return: none back at 7.5 seconds, P(1)'s back by 9 while P(2), which had
		// none, still has none; by then RadiusScale is back at 1.
		Assert.False(P(1).HasInk());
		Engine.Run(1.5f);
		Assert.True(P(1).HasInk() && !P(2).HasInk());
		Assert.Equal(1f, P(0).RadiusScale);

		float speed = P(0).GetCurrentSpeed();
		use("Speed");
		// Speed doubles GetCurrentSpeed, and the plain speed is back 10.2 seconds later.
		Assert.Equal(speed * 2, P(0).GetCurrentSpeed());
		Engine.Run(10.2f);
		Assert.Equal(speed, P(0).GetCurrentSpeed());

		P(0).SpeedScale = 0;	// nobody paints but the drops
		foreach (string drops in new[] { "Bomb", "Spray" })
		{
			use(drops);
			// With every brush still, Bomb and Spray must each add more than 10000 to the coverage
			// of color index 1 within 2 seconds.
			Assert.True(paints(1, 2f) > 10000);
		}

		use("Air Strike");	// its bombs knock the others, never the thrower
		Engine.Run(2.8f);
		// After 2.8 seconds at least one of the others is recovering from an Air Strike hit, while
		// P(0) has no recovery time.
		Assert.True(P(1).RecoveryTimeLefting > 0 || P(2).RecoveryTimeLefting > 0);
		Assert.Equal(0f, P(0).RecoveryTimeLefting);
	}

	[Fact]
	public void CollisionsKnockPlayersAndObstaclesSpawnMoveAndDamage()
	{
		Battle("Length=60,Modality=MORE_COVER_IN_TIME,Level=US_Notebook" + Cpu(2, "AI_EASY", "BIG") + Cpu(3, "AI_EASY", "SMALL") + ",Obstacle=(Static=False,Enemy=True)");
		// Obstacle=(Static=False,Enemy=True) yields exactly one collider tagged EnemyObstacle; its
		// position is kept to show later that it moved.
		CapsuleCollider obstacle = Assert.Single(cGame.PaintMap.Obstacles, c => c.CompareTag("EnemyObstacle"));
		Vector3 at = obstacle.transform.position;

		// The bigger brush knocks the smaller one into the air and scores.
		P(0).mTransform.position = new Vector3(30, 0, 80);
		// P(0) at x 30 and P(1) at x 31 overlap at once; one frame later P(0) has scored 100, P(1)
		// is in the air with recovery time and P(0) has none.
		P(1).mTransform.position = new Vector3(31, 0, 80);
		int score = P(0).Score;
		Engine.Frame();
		Assert.Equal(score + 100, P(0).Score);
		Assert.True(P(1).IsOnAir() && P(1).RecoveryTimeLefting > 0);
		Assert.Equal(0f, P(0).RecoveryTimeLefting);

		Engine.Run(2f);	// its 6 s entrance clip ends: it comes back somewhere else
		obstacle = Assert.Single(cGame.PaintMap.Obstacles, c => c.CompareTag("EnemyObstacle"));
		Assert.NotEqual(at, obstacle.transform.position);
		// Waits in 6-second steps, at most 8 times, until the obstacle that came up belongs to the
		// Ruler; if it never does, the assert after the loop fails.
		for (int i = 0; i < 8 && obstacle.transform.parent.name != "Obstacle_Ruler(Clone)"; i++)
		{
			Engine.Run(6f);
			obstacle = Assert.Single(cGame.PaintMap.Obstacles, c => c.CompareTag("EnemyObstacle"));
		}
		Assert.Equal("Obstacle_Ruler(Clone)", obstacle.transform.parent.name);	// the last kind comes up too
		at = obstacle.transform.position;

		// Driving into the enemy obstacle damages and stops at its side.
		P(0).mTransform.position = at;
		Engine.Frame();
		Assert.True(P(0).RecoveryTimeLefting > 0);
		// Measured in the ground plane, P(0) ends no nearer the obstacle's center than its radius.
		Assert.True(Vector3.Distance(at, new Vector3(P(0).mTransform.position.x, at.y, P(0).mTransform.position.z)) >= obstacle.radius);

		// A clip that no obstacle has: it is spawned again on the next frames, and the battle goes on.
		new ObstacleManager { Animations = new[] { "NoSuchClip" } }.StartPlaying();
		Engine.Run(0.5f);
		Assert.True(cGame.GameType.IsPlaying);
	}

	[Fact]
	public void CameraSweepsInFollowsInThreeDAndTogglesToTwoD()
	{
		Battle("Length=60,Modality=MORE_COVER_IN_TIME,Level=US_Palete" + Human + Cpu(2, "AI_NORMAL"), "US_Palete", run: 1.5f);
		Transform cam = Camera.main.transform;
		Assert.True(Vector3.Distance(cam.position, new Vector3(50, 160, -40)) < 10f);	// the sweep starts at CameraStartup
		Engine.Run(4f);
		// Four seconds later the sweep is complete, with StartupPct at 1.
		Assert.Equal(1f, cGame.pCamera.StartupPct);
		P(0).SpeedScale = P(1).SpeedScale = 0;	// held still, the view settles on them
		Engine.Run(4f);
		Vector3 mid = (P(0).mTransform.position + P(1).mTransform.position) * 0.5f;
		// After the view settles, the camera target's x is within 1 unit of the midpoint of P(0)
		// and P(1), and the pitch lies between 30 and 70 degrees.
		Assert.True(Mathf.Abs(cGame.pCamera.CurrentTarget.x - mid.x) < 1f);
		Assert.InRange(cam.eulerAngles.x, 30f, 70f);

		// The camera button sits on the pause screen, so the test pauses, switches, then resumes;
		// between those clicks the button's label reads 2D.
		Run("click BtnPause");
		Run("click BtnCamera");
		Assert.Equal("2D", Program.Find("BtnCamera/Label").GetComponent<UILabel>().text);
		Run("click BtnResume");
		Vector3 view2D = new Vector3(50, 88.63f, 32.37f);
		// In 2D the camera holds a fixed pose, within 0.1 of this point and pitched 80 degrees.
		Assert.True(Vector3.Distance(cam.position, view2D) < 0.1f && Mathf.Abs(cam.eulerAngles.x - 80f) < 0.1f);
		cGame.pCamera.ApplyShake(3f, 1f);
		Engine.Frame();
		// After ApplyShake(3, 1) the camera leaves that pose on the next frame and is back on it
		// within 1.1 seconds.
		Assert.True(Vector3.Distance(cam.position, view2D) > 0.1f);
		Engine.Run(1.1f);
		Assert.True(Vector3.Distance(cam.position, view2D) < 0.1f);
	}

	[Fact]
	public void PauseStopsTimePlayersAndPowerUpsUntilResumed()
	{
		Battle("Length=60,Modality=MORE_COVER_IN_TIME,Level=US_Notebook" + Human + Cpu(2, "AI_NORMAL"));
		P(0).SpawnPowerUp(PowerUp("Speed"));
		Engine.Run(1f);
		Run("click BtnPause");
		// Pausing sets Time.timeScale to 0, hides the HUD and shows the pause screen, which lists
		// the players' names.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(cGame.IsPaused() && !cGame.Game.scr_HUD.activeSelf && cGame.Game.scr_Pause.activeSelf);
		Assert.Equal("PLAYER1", Program.Find("Scores/Score1/Name").GetComponent<UILabel>().text);
		Vector3[] at = cGame.Players.Select(p => p.mTransform.position).ToArray();
		float time = cGame.GameType.CurrentTime;
		Engine.Run(12f);
		// Twelve seconds of frames while paused move nobody and add no battle time.
		Assert.Equal(at, cGame.Players.Select(p => p.mTransform.position));
		Assert.Equal(time, cGame.GameType.CurrentTime);
		Assert.Equal(2f, P(0).SpeedScale);	// Speed's 10 s wait too

		Run("click BtnResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(!cGame.IsPaused() && cGame.Game.scr_HUD.activeSelf && !cGame.Game.scr_Pause.activeSelf);
		Engine.Run(1f);
		Assert.NotEqual(at[1], P(1).mTransform.position);
		Assert.True(cGame.GameType.CurrentTime > time + 0.9f);
		// Speed was spawned at the start and has now run 1 second before the pause and 1 + 9 after
		// it, 11 in all, past its 10 seconds, so SpeedScale is back at 1.
		Engine.Run(9f);
		Assert.Equal(1f, P(0).SpeedScale);
	}

	[Fact]
	public void TournamentScoresTeamsAndStartsTheNextBattle()
	{
		// Two computers share color 3, so three colors, 1, 3 and 6, compete; Length=8 with 9
		// seconds of play ends the battle.
		Battle("Length=8,Modality=MORE_COVER_IN_TIME,Level=US_LCD" + Cpu(3, "AI_NORMAL") + Cpu(3, "AI_NORMAL") + Human + Cpu(6, "AI_HARD"), "US_LCD", setup: () => GameState.Data.CurrentCombo = 0);
		Input.SetAxis("Horizontal", 1f);
		Engine.Run(9f);
		Assert.True(cGame.Game.scr_TournamentScore.activeSelf);
		byte[] order = new byte[] { 1, 3, 6 }.OrderByDescending(c => cGame.PaintMap.GetColorCoverage(c)).ToArray();
		// The colors ranked by coverage, best first, must hold tournament positions 3, 1 and 0 in
		// that order.
		Assert.Equal(new[] { 3, 1, 0 }, order.Select(c => (int)scrTournamentScore.Instance.ColorPositionInTournament[c]));
		// Bar1's score label shows the 1-based rank of color 1.
		Assert.Equal((System.Array.IndexOf(order, (byte)1) + 1).ToString(), Program.Find("Players/Bar1/Toogleable/Lane/LabelScore/Label").GetComponent<UILabel>().text);
		Transform combos = scrTournamentScore.Instance.CombosRoot;
		Assert.Equal(1, Enumerable.Range(0, combos.childCount).Single(i => combos.GetChild(i).gameObject.activeSelf));	// the equipped combo 0 (none is entry 0)
		Assert.Equal((Color)P(2).MyColor, scrTournamentScore.Instance.PlayersMainRoot.Find("Bar1/Toogleable/PlayerIco/PlayerButton/WaitingSign/Dots").GetComponent<UISprite>().color);	// the human waits

		Random.InitState(2);	// the computers' picks from here on: this seed's hold the last power-up
		Run("click BtnPlay");
		Engine.Run(1f);
		Assert.Equal(new[] { 2, 2, 2 }, cGame.Players.Where(p => p.Desc.IsAI()).Select(p => p.PowerUpSlots.Length));	// as many as the human's combo, at most 2
		Assert.Contains(PowerUp("Spray"), cGame.Players.Where(p => p.Desc.IsAI()).SelectMany(p => p.PowerUpSlots));	// the last power-up comes up too
		Engine.Run(5f);
		// Five seconds after Play the tournament screen is gone and the next battle is running,
		// with P(2) holding two slots as well.
		Assert.False(cGame.Game.scr_TournamentScore.activeSelf);
		Assert.True(cGame.GameType.IsPlaying);
		Assert.Equal(2, P(2).PowerUpSlots.Length);
	}
}
