/*
 * Holds the match rules shared by the game types: setup, a power-up spawner timer, choosing the
 * winner by paint coverage, and switching to the result screen for the session type. Initialize
 * resets the timers and clears obstacles and spawners. InitializePlayersStats builds the list of
 * spawner pool indices and preloads one of each. StartPlaying sets IsPlaying, logs an analytics
 * event and starts the players. Network clients return early from the update, spawn and game-over
 * paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class cGameType
{
	public string Name;
	public float TimeLeftingForNewPowerUp;
	public float CurrentTime;
	public float TotalTime;
	public bool IsPlaying;
	public int NumPickedPowerUps;
	public byte LastWinnerColor;
	public List<cPowerUpSpawner> PowerUpSpawners = new List<cPowerUpSpawner>();
	List<int> PowerUpsAvailable = new List<int>();
	public float TimeBetweenPowerUps = 5f;

	public virtual void Initialize()
	{
		TotalTime = cSettings.BattleLength;
		TimeLeftingForNewPowerUp = TimeBetweenPowerUps;
		IsPlaying = false;
		NumPickedPowerUps = 0;
		cPowerUpSpawner.PlayerThatPickedLastPowerUp = -1;
		DestroyAllObstacles();
		DestroyAllPowerUpSpawners();
		// Each Initialize counts one more battle played today.
		cSettings.NumPlayedBattlesToday++;
	}

	public virtual void InitializePlayersStats()
	{
		PowerUpsAvailable.Clear();

		// Outside BATTLE sessions, only the configured power-ups whose spawner prefab is found in
		// the pool are used; BATTLE uses every spawner prefab.
		if ( cSettings.SessionType != eSessionType.BATTLE)
		{
			for ( int i = 0, c = cSettings.PowerUpsAvailable.Length; i < c; ++i)
			{
				int idx = cGame.Game.Pool_Spawners.FindPrefabIndex(cSettings.PowerUpsAvailable[i]);
				if ( idx == -1)
					continue;

				PowerUpsAvailable.Add(idx);
			}
		}
		else
		{
			for ( int i = 0, c = cGame.Game.Pool_Spawners._prefabPools.Count; i < c; ++i)
				PowerUpsAvailable.Add(i);
		}

		for ( int i = 0, c = PowerUpsAvailable.Count; i < c; ++i)
		{
			int idx = PowerUpsAvailable[i];
			// Preloads exactly one instance of each usable spawner.
			cGame.Game.Pool_Spawners._prefabPools[idx].preloadAmount = 1;
			cGame.Game.Pool_Spawners._prefabPools[idx].PreloadInstances();
		}
	}

	public virtual void CustomUpdate()
	{
		if ( NetworkManager.IsClient())
			return;

		// The countdown pauses while any spawner is listed; with the default 5 s, a spawn follows
		// 5 s of an empty list.
		if ( PowerUpSpawners.Count > 0)
			return;

		TimeLeftingForNewPowerUp -= Time.deltaTime;
		if ( TimeLeftingForNewPowerUp <= 0f)
		{
			TimeLeftingForNewPowerUp = TimeBetweenPowerUps;
			SpawnPowerUpSpawner(-1);
		}
	}

	public virtual void SpawnPowerUpSpawner(int SpawnerIndex = -1)
	{
		if ( NetworkManager.IsClient())
			return;

		// A random pick needs a non-empty list, while an explicit index skips that check.
		if ( SpawnerIndex < 0 && PowerUpsAvailable.Count <= 0)
			return;

		Vector3 Location = GetValidSpawnLocation();
		if ( SpawnerIndex < 0)
			SpawnerIndex = PowerUpsAvailable[Random.Range(0, PowerUpsAvailable.Count)];
		SpawnPowerUpSpawner(SpawnerIndex, Location);
	}

	public static Transform SpawnPowerUpSpawner(int SpawnerIndex, Vector3 SpawnLocation)
	{
		Quaternion Rotation = Quaternion.Euler(270f, 180f, 0f);
		Transform Spawner = cGame.Game.Pool_Spawners.Spawn(SpawnerIndex, SpawnLocation, Rotation);
		return Spawner;
	}

	Vector3 GetValidSpawnLocation()
	{
		// Starts at random integer coordinates 10..89 on x and z, because the integer Range
		// excludes its maximum.
		Vector3 Location = new Vector3(Random.Range(10, 90), 0f, Random.Range(10, 90));
		Vector3 CapsuleTop, CapsuleBottom, Axis;
		Vector3 HitNormal = Vector3.zero;
		Vector3 MapCenter;
		bool Blocked = true;
		int Tries = 3;
		MapCenter = new Vector3(50f, 0f, 50f);

		// Runs up to three passes, and every obstacle may push Location out in each pass. A pass
		// with no block stops the loop; after three passes the last location is returned even if
		// it is still blocked.
		while ( Blocked && Tries > 0)
		{
			Blocked = false;
			Tries--;

			foreach (CapsuleCollider Obstacle in cGame.PaintMap.Obstacles)
			{
				switch ( Obstacle.direction)
				{
					case 0:
						Axis = new Vector3(1f, 0f, 0f);
						break;

					case 1:
						Axis = new Vector3(0f, 1f, 0f);
						break;

					default:
						Axis = new Vector3(0f, 0f, 1f);
						break;
				}

				// The segment ends sit at centre ± axis × (height/2 − radius): height 4 and radius
				// 1 give ±1 along the axis, and are then moved to world space.
				CapsuleTop = Obstacle.center + Axis * (Obstacle.height * 0.5f - Obstacle.radius);
				CapsuleBottom = Obstacle.center - Axis * (Obstacle.height * 0.5f - Obstacle.radius);
				CapsuleTop = Obstacle.transform.TransformPoint(CapsuleTop);
				CapsuleBottom = Obstacle.transform.TransformPoint(CapsuleBottom);

				if ( cPlayer.BlockPointWithCapsule(ref Location, CapsuleTop, CapsuleBottom, Obstacle.radius, ref HitNormal, ref MapCenter))
					Blocked = true;
			}
		}

		return Location;
	}

	public void GameOver()
	{
		if ( !NetworkManager.IsClient())
			DoGameOver();
	}

	/// <summary>
	/// Players are stopped and the game component disabled before cleanup; the winner is picked
	/// before the result screen opens, and the state is saved last.
	/// </summary>
	public virtual void DoGameOver()
	{
		IsPlaying = false;
		StopAllPlayers();
		DestroyAllObstacles();
		DestroyAllPowerUpSpawners();
		byte Winner = PickWinner();
		SwitchToWinScreen(Winner);
		GameState.Save();
	}

	public void DestroyAllObstacles()
	{
		foreach (ObstacleManager Manager in cSettings.ObstacleManagers)
			Manager.DestroyObstacle();
	}

	public void DestroyAllPowerUpSpawners()
	{
		for ( int i = PowerUpSpawners.Count - 1; i >= 0; --i)
			PowerUpSpawners[i].Despawn();

		PowerUpSpawners.Clear();
	}

	void StopAllPlayers()
	{
		foreach (cPlayer player in cGame.Players)
			player.GameOver();

		cGame.Game.enabled = false;
	}

	public void AddRankToScore(int MaxScore)
	{
		for ( int i = 0, c = cGame.Players.Count; i < c; ++i)
		{
			cPlayer player = cGame.Players[i];
			float Coverage = cGame.PaintMap.GetColorCoveragePct(player.ColorIndex);
			// Points are MaxScore times coverage, truncated: 1000 and 0.237 give 237.
			int Points = (int)(MaxScore * Coverage);
			cGame.Players[i].SetScore(cGame.Players[i].Score + Points, ScoreType.CHECKPOINT);
		}
	}

	byte PickWinner()
	{
		// Colour 0 is returned when no colour has coverage above 0; on a tie the lower index wins,
		// because only a strictly greater coverage replaces the leader.
		LastWinnerColor = 0;
		float GreatestCoverage = 0f;

		for ( byte Color = 1; Color <= 8; Color++)
		{
			float Coverage = cGame.PaintMap.GetColorCoveragePct(Color);
			if ( GreatestCoverage < Coverage)
			{
				GreatestCoverage = Coverage;
				LastWinnerColor = Color;
			}
		}

		return LastWinnerColor;
	}

	public static bool WinnerIsHuman(byte ColorIdx)
	{
		foreach (cPlayer player in cGame.Players)
		{
			// Relies on the enum order: every control type up to HUMAN_4 counts as human.
			if ( player.ColorIndex == ColorIdx && player.CtrlType <= BrushCtrl.HUMAN_4)
				return true;
		}

		return false;
	}

	void SwitchToWinScreen(byte WinnerColor)
	{
		cGame.Game.scr_HUD.SetActive(false);
		RemovePowerUpsFromPlayers();

		switch ( cSettings.SessionType)
		{
			case eSessionType.CAMPAIGN:
				if ( WinnerIsHuman(WinnerColor))
					cGame.Game.scr_Campaign_Win.SetActive(true);
				else
					cGame.Game.scr_Campaign_Loose.SetActive(true);
				break;

			case eSessionType.BATTLE:
				cGame.Game.StartTournamentScreen();
				break;

			case eSessionType.CLASHMOB:
				cGame.Game.scr_ClashMobResult.SetActive(true);
				break;

			case eSessionType.CHALLENGE:
				// The challenge is won only when human 0 strictly beats the stored
				// CurrentChallengeScore.
				if ( cPaintMap.GetScoreOfHuman(0) > GameState.Data.MyData.CurrentChallengeScore)
					cGame.Game.scr_ChallengeResultWin.SetActive(true);
				else
					cGame.Game.scr_ChallengeResultLoose.SetActive(true);
				break;
		}
	}

	void RemovePowerUpsFromPlayers()
	{
		for ( int i = 0, c = cGame.Players.Count; i < c; ++i)
		{
			cPlayer player = cGame.Players[i];
			player.PowerUpSlots = new int[0];
		}
	}

	public virtual float GetTimeLefting()
	{
		// Never returns a negative value.
		return Mathf.Max(0f, TotalTime - CurrentTime);
	}

	public void StartPlaying()
	{
		IsPlaying = true;

		Dictionary<string, object> EventData = new Dictionary<string, object>();
		EventData["Mode"] = cSettings.SessionType.ToString();
		EventData["Gametype"] = cSettings.GameType.ToString();

		if ( cSettings.SessionType == eSessionType.CAMPAIGN)
			EventData["Level"] = cSettings.LevelNum;

		if ( cSettings.SessionType == eSessionType.BATTLE)
			EventData["Level"] = cSettings.LevelName;

		UnityEngine.Analytics.Analytics.CustomEvent("Start", EventData);

		foreach (cPlayer player in cGame.Players)
		{
			if ( player.IsPlaying())
				player.StartPlaying();
		}

		cGame.Game.UseCampaignCheats = false;
	}
}
