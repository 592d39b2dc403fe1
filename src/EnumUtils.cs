/*
 * Shared enumerations for controllers, game modes, sessions, player setup, scoring, menus, scenes
 * and rewards. Several end in NONE, LAST or Count as a marker value, and code that casts them
 * depends on their order.
 */
using UnityEngine;

/// <summary>
/// cGame.CreatePlayer uses the human prefab for HUMAN_1 to HUMAN_4, the AI prefab for the three AI
/// values and the remote prefab for NETWORK. NONE falls to its default branch and yields null.
/// </summary>
public enum BrushCtrl
{
	HUMAN_1, HUMAN_2, HUMAN_3, HUMAN_4,
	AI_EASY, AI_NORMAL, AI_HARD, 
	NETWORK,
	NONE
}

public enum eGameModality
{
	MORE_COVER_IN_TIME,
	FIRST_COVER_PERCENT,
	INK_SURVIVAL,
	NONE
}

public enum eSessionType
{
	CAMPAIGN,
	BATTLE,
	CLASHMOB,
	CHALLENGE, NONE
}

public enum ePlayerSpeed
{
	SLOW, NORMAL, FAST, USE_RADIUS,
	NONE
}

public enum ePlayerRadius
{
	SMALL,
	NORMAL,
	BIG,
	NONE
}

/// <summary>
/// cGame casts this value to an index into PlayerMeshesPrefabs, so reordering these names changes
/// which mesh each player gets.
/// </summary>
public enum ePlayerMesh
{
	Roller, Brush, F1, Tube, Aero_Roller,
	CH_Dragon, CH_Monje, CH_Panda, CH_Budda,
	NONE
}

public enum eUpgradeableItems
{
	PowerUp_AirStrike, PowerUp_Bomb, PowerUp_Clock, PowerUp_DoubleSize, PowerUp_ExtraInk, PowerUp_InkThief, PowerUp_Speed, PowerUp_Spray, LAST
}
public enum ScoreType
{
	UNKNOWN,
	HIT_SMALLER_PLAYER,
	HIT_PLAYER_WITH_POWERUP,
	POWERUP_PICKED,
	POWERUP_COMBO,
	CHECKPOINT, NONE, ELIMINATED
}

public enum SocialMsgType
{
	ClashMobCompleted, ClashMobFailed, Rate_5_Stars,
	Count,
	None
}

public enum AnimState
{
	Begin,
	Half,
	HideFade,
	End
}
public enum eClashMobType
{
	PAINT_AMOUNT,
	PICK_POWERUPS,
	VICTORIES,
	BATTLES,
	NONE
}

internal enum LevelRewards
{
	NONE,
	BOMB,
	SPRAY,
	ROCKETS,
	SPEED,
	DOUBLE_SIZE,
	TIME,
	INK_DRAINER,
	FIRST_BABY_BRUSH,
	EXTRA_INK,
	SECOND_BABY_BRUSH,
	FASTER_BABY_BRUSHES
}

public enum eMenuScenes
{
	Default,
	MainMenu,
	Campaign_Map,
	Campaign_Versus,
	Multiplayer,
	Presentation,
	Challenges
}

public enum DialogBoxOptions
{
	OK, CANCEL, OKandCANCEL
}

public enum eCampaignBattleResult
{
	UNLOCK_LEVEL,
	WON,
	LOOSE,
	CANCEL
}

public enum eSceneName
{
	CURRENT,
	Menu,
	US_Notebook,
	US_Palete,
	US_LCD,
	US_iPad,
	CH_Lake,
	CH_Bamboo,
	CH_Parchment,
	CH_Temple,
	NONE
}
