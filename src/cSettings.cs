/*
 * Holds the battle setup as static fields that the rest of the game reads and writes between
 * scenes. LoadPlayerDescriptors resets the setup to a default of eight player slots. Serialize
 * writes the setup as one comma-separated Key=value string. DeSerialize reads such a string back
 * through the Tools parsing helpers and replaces the player and obstacle lists. The remaining
 * helpers query the setup, such as power-up availability, network players and star counts.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

class cSettings {
	public static float BattleLength = 75.0f;
	public static List<cPlayerDescriptor>		PlayerDescriptors = new List<cPlayerDescriptor>();
	public static eSessionType      SessionType = eSessionType.BATTLE;
	public static eGameModality     GameType = eGameModality.MORE_COVER_IN_TIME;
	public static eSceneName        Scene = eSceneName.US_Notebook;
	public static string[]          PowerUpsAvailable = new string[0];
    public static string[]          CheatPowerUpSlots;
	public static bool              DiscardColorsWithoutHumans = false;
	public static int[]				CampaignStarsScore = new int[3];
	public static int				NumCoinsPerStar = 500;
	public static int				LevelNum;
	public static string			LevelName = string.Empty;
	public static List<ObstacleManager>		ObstacleManagers = new List<ObstacleManager>();
	public static cCamera.eCameraType CameraType = cCamera.eCameraType.TYPE_3D;
	public static eMenuScenes		ScreenToOpenAfterLoad = eMenuScenes.Default;
	public static eCampaignBattleResult CampaignBattleResult = eCampaignBattleResult.CANCEL;
	public static bool				CurrentCampaignLevelIsInSwamp = false;
	public static List<I2ClashMob>	ClashMobs = new List<I2ClashMob>();
 	public static int 				CurrentChallenge = -1;
	public static int NumPlayedBattlesToday = 0;

	/// <summary>
	/// Ten ordered lists of power-up names, which grow from two to five entries and can repeat a
	/// name.
	/// </summary>
	public static string[][] Combos = new string[][] {
		new string[] {"Bomb", "Spray"},
		new string[] {"Spray", "Ink Thief"},
		new string[] {"Air Strike", "Double Size","Ink Thief"},

		new string[] {"Speed", "Speed", "Double Size"},
		new string[] {"Ink Thief", "Double Size", "Speed", "Air Strike"},

		new string[] {"Double Size", "Time", "Bomb", "Speed"},
		new string[] {"Bomb", "Spray", "Double Size", "Spray", "Bomb"},

		new string[] {"Speed", "Time", "Air Strike", "Time", "Speed"},
		new string[] {"Time", "Ink Thief", "Bomb", "Double Size", "Air Strike"},
		new string[] {"Speed", "Time", "Spray", "Air Strike", "Air Strike"}
	};
	
	/// <summary>
	/// Resets modality, level name, scene and power-ups, but leaves battle length and star settings
	/// as they are. It rebuilds eight slots: indices 0-3 are human controls with colors 1-4,
	/// indices 4-7 are hard AI with colors 5-8, and only index 0 and index 4 start active.
	/// </summary>
	public static void LoadPlayerDescriptors() {
		
		GameType = eGameModality.MORE_COVER_IN_TIME;
		LevelName = string.Empty;
		Scene = eSceneName.US_Notebook;
		PowerUpsAvailable = new string[0];
		PlayerDescriptors.Clear();
		PlayerDescriptors.Add(new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 1, BrushCtrl.HUMAN_1, ePlayerMesh.Roller, true));
		PlayerDescriptors.Add(new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 2, BrushCtrl.HUMAN_2, ePlayerMesh.Roller, false));
		PlayerDescriptors.Add(new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 3, BrushCtrl.HUMAN_3, ePlayerMesh.Roller, false));
		PlayerDescriptors.Add(new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 4, BrushCtrl.HUMAN_4, ePlayerMesh.Roller, false));

		PlayerDescriptors.Add(new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 5, BrushCtrl.AI_HARD, ePlayerMesh.Roller, true));
		PlayerDescriptors.Add(new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 6, BrushCtrl.AI_HARD, ePlayerMesh.Roller, false));
		PlayerDescriptors.Add(new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 7, BrushCtrl.AI_HARD, ePlayerMesh.Roller, false));
		PlayerDescriptors.Add(new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 8, BrushCtrl.AI_HARD, ePlayerMesh.Roller, false));
		
	}

	/// <summary>
	/// Needs at least eight descriptors laid out as LoadPlayerDescriptors builds them, with the
	/// computer players at indices 4-7.
	/// </summary>
	public static void DeActivateAllComputersPlayers() {
		for (int k = 4; k < 8; k++) {
			PlayerDescriptors[k].bActive = false;
		}
	}

	/// <summary>
	/// Uses an exact, case-sensitive name match, so an empty PowerUpsAvailable always returns
	/// false.
	/// </summary>
	public static bool isPowerUpAvailable(string PowerUpName) {
		string[] enabledPowerups = PowerUpsAvailable;
		foreach (string powerup in enabledPowerups) {
				if (powerup == PowerUpName) {
					return true;
				}
			}
			return false;
	}
    public static string Serialize() {
        // InvariantCulture keeps the decimal point in BattleLength, for example "Length=75.5", on
        // any device locale.
        string Result = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Length={0},StarsScore=({1},{2},{3}),StarCoins={4}", BattleLength, CampaignStarsScore[0], CampaignStarsScore[1], CampaignStarsScore[2], NumCoinsPerStar);
        // The enum names come from ToString, and DeSerialize matches these same names. NoAITeams
        // is written as 1 or 0.
        Result += string.Format(",Modality={0},Level={1},NoAITeams={2}", GameType.ToString(), Scene.ToString(), DiscardColorsWithoutHumans ? 1 : 0);
		Result += ",PowerUps=(";
		// Each name is quoted and comma-separated, e.g. PowerUps=('Bomb','Speed'), or PowerUps=()
		// when the array is empty.
		for (int k = 0, KCount = PowerUpsAvailable.Length; k < KCount; k++) {
			if (k > 0) Result += ",";
			Result += "'" + PowerUpsAvailable[k] + "'";
		}
		Result += ")";

		// Only active players are written. DeSerialize marks every parsed player active, so
		// inactive slots do not survive a round trip.
		foreach (cPlayerDescriptor player in PlayerDescriptors) {
			if (player.bActive) {
				Result += string.Format(",Player=(Radius={0}, Speed={1}, Color={2}, AI={3}, Mesh={4}, Name='{5}')", player.Radius, player.Speed, player.ColorIndex, player.CtrlType, (int)player.MeshType, player.Name);
			}
		}

		foreach (ObstacleManager omanager in  ObstacleManagers) {
			// Each manager's own text is wrapped as Obstacle=(...), one entry per manager, in list
			// order.
			Result += string.Concat(",Obstacle=(", omanager.Serialize(), ")");
		}

		return Result;
	}

	public static void DeSerialize(string Data) {
		Tools.ParseKey_Int(Data, "StarCoins", ref NumCoinsPerStar);
        Tools.ParseKey_Float(Data, "Length", ref BattleLength);
        DeSerializeStarScores(Data, ref CampaignStarsScore);
		
		// An unknown or missing modality name becomes NONE instead of keeping the previous value.
		string ModeName = Tools.ParseToken(Data, "Modality", ",");
		switch (ModeName) {
			case "MORE_COVER_IN_TIME" : GameType = eGameModality.MORE_COVER_IN_TIME; break;
			case "FIRST_COVER_PERCENT" : GameType = eGameModality.FIRST_COVER_PERCENT; break;
			case "INK_SURVIVAL" : GameType = eGameModality.INK_SURVIVAL; break;
			default : GameType = eGameModality.NONE; break;
		}
		string SceneName = Tools.ParseToken(Data, "Level", ",");
		// Tries each integer below NONE as a scene value and compares its name; if none matches,
		// the scene stays US_Notebook.
		Scene=eSceneName.US_Notebook;
		const int NumScenes = (int)eSceneName.NONE;
		for (int k = 0; k < NumScenes; k++) {
			if (SceneName == ((eSceneName)k).ToString()) {
				Scene = (eSceneName)k;
				break;
			}
		}
		
		// Clear empties the old list object before the field points to the new one, so any other
		// holder of the old list sees it empty.
		PlayerDescriptors.Clear();
		PlayerDescriptors = ParsePlayerDescriptors(Data);
		
		Tools.ParseKey_StringArray(Data, "PowerUps", ref PowerUpsAvailable);
        Tools.ParseKey_StringArray(Data, "CheatSlots", ref CheatPowerUpSlots);
		
		// Any NoAITeams value above 0 turns the flag on.
		DiscardColorsWithoutHumans = (Tools.ParseInt(Data, "NoAITeams") > 0);

		int Pos = 0;
		ObstacleManagers.Clear();
		// Each found Obstacle section becomes a new manager; the loop stops at the first call that
		// returns an empty section.
		while (true) {
			string ObstacleSection = Tools.ParseKey_Section(Data, "Obstacle", Pos);
			if (string.IsNullOrEmpty(ObstacleSection)) break;
			
			Pos = Data.IndexOf("Obstacle=", Pos) + ObstacleSection.Length + 2;
			ObstacleManager OMgr = new ObstacleManager();

			OMgr.DeSerialize(ObstacleSection);

			ObstacleManagers.Add(OMgr);
        }
    }

    public static void DeSerializeStarScores(string Data, ref int[] Scores)
    {
        Tools.ParseKey_IntArray(Data, "StarsScore", ref Scores);
    }

	/// <summary>
	/// Finds each "Player=(" in turn. Every player starts from defaults (normal radius, speed from
	/// radius, color 1, normal AI, roller), so fields the section omits keep those values.
	/// </summary>
	private static List<cPlayerDescriptor> ParsePlayerDescriptors(string Descriptor) {
		List<cPlayerDescriptor> Result = new List<cPlayerDescriptor>();
		
		int Pos = 0;
		while (true) {
			Pos = Descriptor.IndexOf("Player=(", Pos);
			if (Pos < 0) break;
			
			// Adding 7 puts Pos on the opening parenthesis for ReadSection. The next IndexOf then
			// starts past the current match, so each player is read only once.
			Pos += "Player=".Length;
			string Section = Tools.ReadSection(Descriptor, Pos);
			
			cPlayerDescriptor PlayerDesc = new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, 1, BrushCtrl.AI_NORMAL, ePlayerMesh.Roller, false);
			PlayerDesc.Deserialize(Section);
			PlayerDesc.bActive = true;
			
			Result.Add( PlayerDesc);
		}
		
		return Result;
	}
	
	public static bool HasNetworkPlayers() {
		foreach (cPlayerDescriptor Descriptor in PlayerDescriptors) {
			if (Descriptor.CtrlType == BrushCtrl.NETWORK) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Checks thresholds from highest to lowest and needs at least three entries. With thresholds
	/// (100,200,300), a score of 250 fails 300, passes 200 and returns 2 stars; a score of 50
	/// returns 0.
	/// </summary>
	public static int GetNumStarsForScore(int Score, int[] StarsScore = null) {
		if (StarsScore == null) StarsScore = CampaignStarsScore;
		for (int k = 2; k >= 0; k--) {
			if (Score >= StarsScore[k]) return k + 1;
		}
		return 0;
	}

	public static void TrimDescriptors() {
		// Walking backwards keeps RemoveAt from shifting entries that have not been checked yet.
		for (int k = PlayerDescriptors.Count-1;k >= 0;k--) {
			if (!PlayerDescriptors[k].bActive) {
				PlayerDescriptors.RemoveAt(k);
			}
		}
	}

	/// <summary>
	/// Returns the text after the first underscore, so US_Notebook gives "Notebook"; a name without
	/// an underscore gives "LEVEL".
	/// </summary>
	public static string GetSceneReadableName(eSceneName scene) {
		string txt = scene.ToString();
		int pos = txt.IndexOf("_");
		if (pos<0) return "LEVEL";
		return txt.Substring(pos+1,txt.Length-pos-1);
	}
}
