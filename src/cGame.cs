/*
 * Runs a paint battle scene. Awake publishes the instance through static fields, Start renames
 * default players and calls InitializeLevel. InitializeLevel builds the game type chosen in
 * cSettings, a fresh cPaintMap and the players, then starts networking and StartBattle, which
 * resets everything through ReadyLevelForBattle. Each frame, Update drives players, power-up
 * spawners, the paint map, the game type and the camera while the game is playing. Players and
 * cSettings lists are static and outlive the scene, so Awake and OnDestroy clear them.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using UnityEngine.Analytics;

public class cGame : MonoBehaviour 
{
	public static cPaintMap PaintMap;
	public static cGameType GameType;
	public static cCamera pCamera;

	public InputBar[] InputBars;
	public InputJoystick[] Joysticks;


	public static List<cPlayer> Players = new List<cPlayer>();

	public static cGame Game;
	
	public static float Gravity = -50.0f;
	public static int DetailLevel = 0;

	public SpawnPool Pool_PowerUps;
	public SpawnPool Pool_Spawners;
	public SpawnPool Pool_Misc;
	public SpawnPool Pool_Obstacles;

	public GameObject Prefab_PlayerHuman;
	public GameObject Prefab_PlayerAI;
	public GameObject Prefab_PlayerRemote;
	public GameObject Prefab_PowerUp_ExtraInk;
	public GameObject[] PlayerMeshesPrefabs;

	public bool UseCampaignCheats = false;

	public Transform ParentPlayersObject;
	
	public GameObject scr_HUD;
	public GameObject scr_Campaign_Win;
	public GameObject scr_Campaign_Loose;
	public GameObject scr_Pause;
	public GameObject scr_TournamentScore;
	public GameObject scr_ClashMobResult;
	public GameObject scr_ChallengeResultWin;
	public GameObject scr_ChallengeResultLoose;
	public GameObject scr_CountDown;
	public GameObject scr_PowerUpSlots;

	public GameObject Background;

	public AudioSource[] MockingSounds;

	public int NumHumanLocalPlayers;

	void Awake ()
	{
		// The main camera must carry a cCamera component, because both Update branches call it.
		pCamera = Camera.main.gameObject.GetComponent<cCamera>();

		//Set game reference. we will use this a lot.
		Game = this;

		//Remove loaded game objects.
		Players.Clear();

		cSettings.TrimDescriptors();
	}

	/// <summary>
	/// Static lists survive scene unloads in Unity, so they are emptied here to keep the next scene
	/// from seeing destroyed players or obstacle managers.
	/// </summary>
	void OnDestroy ()
	{
		Players.Clear();
		cSettings.PlayerDescriptors.Clear();
		cSettings.ObstacleManagers.Clear();
    }

	void Start () 
	{
		for(int i=0, imax = cSettings.PlayerDescriptors.Count; i<imax; ++i)
		{
			// Only names starting with PLAYER, compared in upper case, are renumbered by
			// descriptor slot. The descriptor at index 2 becomes PLAYER3, and custom names are
			// kept.
			if(cSettings.PlayerDescriptors[i].Name.ToUpper().StartsWith("PLAYER"))
			{
				cSettings.PlayerDescriptors[i].Name = "PLAYER"+(i+1);
			}
		}
		
		//Start a new game.
		InitializeLevel();

		NumHumanLocalPlayers = cPaintMap.GetNumLocalHumans();

		// With more than one local human sharing the screen, the camera switches to its 2D type.
		if(NumHumanLocalPlayers > 1)
		{
			pCamera.CameraType = cCamera.eCameraType.TYPE_2D;
		}
	}

	public void InitializeLevel ()
	{
		pCamera = Camera.main.gameObject.GetComponent<cCamera>();

		// This switch has no default case, so NONE leaves GameType holding its previous value.
		switch (cSettings.GameType)
		{
			case  eGameModality.MORE_COVER_IN_TIME:			
				GameType = new cGameType_MoreCoverInTime();
				break;
			case eGameModality.FIRST_COVER_PERCENT:		
				GameType = new cGameType_FirstCoverPercenct();	
				break;
			case eGameModality.INK_SURVIVAL:		
				GameType = new cGameType_InkSurvival();	
				break;
		}
		
		PaintMap = new cPaintMap();
		
		// Players must exist before StartBattle, because ReadyLevelForBattle restarts every entry
		// in Players.
		CreatePlayers();

		NetworkManager.StartSendingReceiving();
		
		StartBattle();
	}

	public void StartTournamentScreen()
	{
		Background.SetActive(true);
		scr_TournamentScore.SetActive(true);
		scrTournamentScore comp = scr_TournamentScore.GetComponent<scrTournamentScore>();
		comp.UpdateInterface();
		comp.EntranceTransition.Execute();
	}

	public void ReadyLevelForBattle()
	{
		// This re-enables the component so Update runs again.
		enabled = true;

		for(int i=0, imax = Players.Count; i<imax; ++i)
		{
			Players[i].Restart();
		}
		
		PaintMap.Initialize();
		GameType.Initialize();

		pCamera.StartupPct = 0.0f;
		
		GameState.Save();
	}

	public void StartBattle()
	{
		// Logging comes first so the check sees the game type's state before ReadyLevelForBattle
		// reinitializes it.
		LogIfRestartBattle();
		
		gameObject.SetActive(true);
		
		Time.timeScale = 1.0f;

		ReadyLevelForBattle();

		//Preload all prefabs.
		for(int i=0, imax = Game.Pool_Misc._prefabPools.Count; i<imax; ++i)
		{
			// Pools already preloaded are skipped, so repeated restarts do not preload again.
			if(!Game.Pool_Misc._prefabPools[i].preloaded)
			{
				Game.Pool_Misc._prefabPools[i].PreloadInstances();
			}
		}

		scr_CountDown.SetActive(true);
		foreach(ObstacleManager manager in cSettings.ObstacleManagers)
		{
			manager.StartPlaying();
		}
	}

	public void LogIfRestartBattle()
	{
		if(GameType != null && GameType.IsPlaying)
		{
			Dictionary<string, object> segms = new Dictionary<string, object>();
			segms["Mode"] = cSettings.SessionType.ToString();
			segms["Gametype"] = cSettings.GameType.ToString();
			// Level is the number for campaign sessions and the level name for battles. Other
			// session types omit it.
			if(cSettings.SessionType == eSessionType.CAMPAIGN)
			{
				segms["Level"] = cSettings.LevelNum;
			}
			if(cSettings.SessionType == eSessionType.BATTLE)
			{
				segms["Level"] = cSettings.LevelName;
			}
		    Analytics.CustomEvent("Restart", segms);
		}
	}

	public void SetupPowerUpSlots ()
	{
		scr_PowerUpSlots.SetActive(true);
	}
	
	void CreatePlayers()
	{
		Players.Clear();

		cPlayer player;
		cPlayerDescriptor desc;
		int NumTotalActivePlayers = 0;

		for(int i=0; i < cSettings.PlayerDescriptors.Count; ++i)
		{
			if(cSettings.PlayerDescriptors[i].bActive)
			{
				NumTotalActivePlayers++;
			}
		}

		for (int i = 0; i < cSettings.PlayerDescriptors.Count; ++i)
		{
			desc = cSettings.PlayerDescriptors[i];
			
			if (!desc.bActive)
				continue;

			//Create Player
			player = CreatePlayer(i);

			//Create player mesh
			byte PlayerMeshIndex = (byte)Mathf.Min((int)desc.MeshType, PlayerMeshesPrefabs.Length-1);
			player.PlayerMesh = Instantiate(PlayerMeshesPrefabs[PlayerMeshIndex]).transform;
			player.PlayerMesh.parent = player.transform;

			//Initialize player
			player.Initialize(desc, (byte)i);
			
			Players.Add(player);
			
			player.transform.parent = ParentPlayersObject;
			
			// Players are created inactive and are not activated here.
			player.gameObject.SetActive(false);
		}


		//Initialize inputbars and joysticks
		InitializeInputBars();
	}

	void InitializeInputBars()
	{
		List<BrushCtrl> humanCtrls = new List<BrushCtrl>();
		for(int i=0, imax = Players.Count; i<imax; ++i)
		{
			if(Players[i].IsHuman())
			{
				humanCtrls.Add(Players[i].Desc.CtrlType);
			}
		}

		// The code assumes four input bars. With zero or more than four humans, the bars keep
		// their previous controllers.
		if(humanCtrls.Count == 1)
		{
			//1 player -> human controls all bars
			InputBars[0].PlayerControl = InputBars[1].PlayerControl = InputBars[2].PlayerControl = InputBars[3].PlayerControl = humanCtrls[0];
		}
		else if(humanCtrls.Count == 2)
		{
			//2 human players -> each controls 2 bars
			InputBars[0].PlayerControl = InputBars[1].PlayerControl = humanCtrls[0];
			InputBars[2].PlayerControl = InputBars[3].PlayerControl = humanCtrls[1];
		}
		else if(humanCtrls.Count == 3)
		{
			//3 human players
			InputBars[0].PlayerControl = humanCtrls[0];
			InputBars[1].PlayerControl = humanCtrls[1];
			InputBars[2].PlayerControl = InputBars[3].PlayerControl = humanCtrls[2];
		}
		else if(humanCtrls.Count == 4)
		{
			//4 human players
			InputBars[0].PlayerControl = humanCtrls[0];
			InputBars[1].PlayerControl = humanCtrls[1];
			InputBars[2].PlayerControl = humanCtrls[2];
			InputBars[3].PlayerControl = humanCtrls[3];
		}
	}

	public static cPlayer CreatePlayer(int Index, bool UseNetworkOnClient = true)
	{
		cPlayerDescriptor desc = cSettings.PlayerDescriptors[Index];
		
		//Use network player on Clients if this player does not have an owner!!
		BrushCtrl CtrlType = desc.CtrlType;
		// On a network client, a descriptor with no owner always gets the remote prefab whatever
		// its type. Passing false skips this substitution.
		if(UseNetworkOnClient && NetworkManager.IsClient() && !desc.HasOwner() )
		{
			CtrlType = BrushCtrl.NETWORK;
		}

		switch(CtrlType)
		{
		case BrushCtrl.HUMAN_1:
		case BrushCtrl.HUMAN_2:
		case BrushCtrl.HUMAN_3:
		case BrushCtrl.HUMAN_4:
			return Instantiate(Game.Prefab_PlayerHuman).GetComponent<cPlayer>();
		case BrushCtrl.AI_EASY:
		case BrushCtrl.AI_NORMAL:
		case BrushCtrl.AI_HARD:
			return Instantiate(Game.Prefab_PlayerAI).GetComponent<cPlayer>();
		case BrushCtrl.NETWORK:
			return Instantiate(Game.Prefab_PlayerRemote).GetComponent<cPlayer>();

		default:
			print("Unknown Ctrl Type" + CtrlType);
			return null;
		}

	}

	void Update ()
	{
		// While paused or not playing, only the camera keeps updating.
		if(PaintMap == null || !enabled || !GameType.IsPlaying)
		{
			pCamera.CustomUpdate(false);
			return;
		}
		
		UpdatePlayers();
		UpdatePowerUpSpawners();

		PaintMap.CustomUpdate();

		GameType.CustomUpdate();

		pCamera.CustomUpdate(false);
	}
	
	void UpdatePlayers()
	{
		for(int i = 0, imax = Players.Count; i<imax; ++i)
		{
			cPlayer player = Players[i];
			if(player.IsPlaying())
			{
				player.CustomUpdate();
			}
		}
	}
	
	void UpdatePowerUpSpawners()
	{
		//No in other clients.
		if(NetworkManager.IsClient())
			return;

		int NumSpawners = GameType.PowerUpSpawners.Count;
		// Iterating from the end means an entry removed during its own update does not make the
		// loop skip the next one.
		for(int i=NumSpawners-1; i >= 0; --i)
		{
			GameType.PowerUpSpawners[i].CustomUpdate();
		}
	}

	public static bool IsPaused()
	{
		// Pausing is represented by the game object being inactive. StartBattle reactivates it.
		return (Game == null) || (Game.gameObject == null) || !(Game.gameObject.activeSelf);
	}
	
	public bool GetInputBarValue(BrushCtrl ctrlType, ref float axisValue)
	{
		return false;
	}
	
	public bool GetJoystickDirection(BrushCtrl ctrlType, ref Vector3 Dir)
	{
		for(int i=0, imax = Joysticks.Length; i<imax; ++i)
		{
			if(Joysticks[i].IsSelected)
			{
				// The first selected joystick wins. It must match the controller unless only one
				// local human plays, in which case any selected joystick counts. Dir is written
				// only when true is returned.
				if(Joysticks[i].PlayerControl == ctrlType || NumHumanLocalPlayers == 1)
				{
					Dir = Joysticks[i].GetDirection();
					return true;
				}
			}
		}

		return false;
	}
	
	public void PlayMockingSound()
	{
		// The upper bound of the integer Random.Range is exclusive, so any sound can be picked.
		// The array must not be empty.
		int i = Random.Range(0, MockingSounds.Length);
		MockingSounds[i].Play();
	}
	
	public void FacebookInviteFriends()
	{	
		SocialManager.InviteFriends();
	}
}
