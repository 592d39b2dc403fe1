/*
 * Maps rectangles given in pixels to fractions of a square texture for use as UV coordinates.
 * UVRegion divides each of its four values by the texture size, and UVAtlas holds named regions
 * for a HUD atlas, a menu atlas and background images.
 */
using UnityEngine;

/// <summary>
/// Each value is divided by TextureSize. For example, (131, 270, 102, 208, 1024) gives U≈0.128,
/// V≈0.264, W≈0.0996 and H≈0.203.
/// </summary>
public struct UVRegion
{
	/// <summary>
	/// U and V are the offset of the region, and W and H are its size, all as fractions of the
	/// texture.
	/// </summary>
	public float U;
	public float V;
	public float W;
	public float H;

	/// <summary>
	/// A TextureSize of zero gives infinite or NaN values from the float division.
	/// </summary>
	public UVRegion(float mU, float mV, float mW, float mH, float TextureSize)
	{
		U = mU / TextureSize;
		V = mV / TextureSize;
		W = mW / TextureSize;
		H = mH / TextureSize;
	}
}

class UVAtlas
{
	/// <summary>
	/// Each entry below passes its own literal 1024, so changing this value does not rescale any of
	/// them.
	/// </summary>
	public static float HUD_TextureSize = 1024f;
	public static UVRegion HUD_DropDownCounter_1 = new UVRegion(131, 270, 102, 208, 1024);
	public static UVRegion HUD_DropDownCounter_2 = new UVRegion(173, 59, 166, 208, 1024);
	public static UVRegion HUD_DropDownCounter_3 = new UVRegion(0, 59, 170, 208, 1024);
	public static UVRegion HUD_PowerUp_Bottle = new UVRegion(0, 401, 80, 80, 1024);
	public static UVRegion HUD_PowerUp_MagicBrush = new UVRegion(342, 59, 80, 80, 1024);
	public static UVRegion HUD_PowerUp_MagicClock = new UVRegion(425, 59, 80, 80, 1024);
	public static UVRegion HUD_PowerUp_MagicPotion = new UVRegion(342, 142, 80, 80, 1024);
	public static UVRegion HUD_PowerUp_MagicShoes = new UVRegion(236, 270, 80, 80, 1024);
	public static UVRegion HUD_PowerUp_PaintBomb = new UVRegion(342, 225, 80, 80, 1024);
	public static UVRegion HUD_PowerUp_ProgressCircle = new UVRegion(0, 270, 128, 128, 1024);
	public static UVRegion HUD_PowerUp_SmallPaintBombs = new UVRegion(425, 142, 80, 80, 1024);
	/// <summary>
	/// The bar is 1020 of 1024 pixels wide, which gives W≈0.996.
	/// </summary>
	public static UVRegion HUD_ProgressBar = new UVRegion(0, 0, 1020              , 56, 1024);
	/// <summary>
	/// A small 4x4-pixel area, so that it can be stretched without visible edges.
	/// </summary>
	public static UVRegion HUD_White = new UVRegion(0, 484  , 4 , 4 , 1024);
	
	/// <summary>
	/// The menu entries below also pass a literal 1024 instead of this field.
	/// </summary>
	public static float Menu_TextureSize = 1024f;
	/// <summary>
	/// Half the width of the atlas, so W is exactly 0.5.
	/// </summary>
	public static UVRegion Banner_CrazyJumpy = new UVRegion(0, 0              , 512, 105, 1024);
	public static UVRegion Menu_Button_Back = new UVRegion(687, 162 , 63 , 61 , 1024);
	public static UVRegion Menu_Button_Close = new UVRegion(531, 283 , 64 , 61 , 1024);
	public static UVRegion Menu_Button_Menu = new UVRegion(785, 69  , 61 , 61 , 1024);
	public static UVRegion Menu_Button_Play = new UVRegion(531, 347 , 60 , 61 , 1024);
	public static UVRegion Menu_Button_Retry = new UVRegion(598, 283 , 60 , 61 , 1024);
	public static UVRegion Menu_Cancel = new UVRegion(687, 32  , 95 , 95 , 1024);

	public static UVRegion Menu_CloseButton = new UVRegion(126, 478  , 24 , 22 , 1024);
	public static UVRegion Menu_Computers = new UVRegion(0, 390  , 167, 28 , 1024);
	public static UVRegion Menu_GameType_Bracket = new UVRegion(890 , 0  , 34 , 47 , 1024);
	/// <summary>
	/// These three game-type panels share a size of 386x78 and are stacked 81 pixels apart, at V =
	/// 108, 189 and 270.
	/// </summary>
	public static UVRegion Menu_GameType_FirstCoverInTime = new UVRegion(0, 108, 386, 78 , 1024);
	public static UVRegion Menu_GameType_InkSurvival = new UVRegion(0, 189, 386, 78 , 1024);
	public static UVRegion Menu_GameType_MoreCoverInTime = new UVRegion(0, 270, 386, 78 , 1024);
	public static UVRegion Menu_Humans = new UVRegion(674, 0  , 120, 29 , 1024);
	public static UVRegion Menu_Levels_Blog = new UVRegion(170, 390, 136, 110, 1024);
	public static UVRegion Menu_Levels_Display = new UVRegion(389, 222, 136, 110, 1024);
	public static UVRegion Menu_Levels_iPad = new UVRegion(548, 57 , 136, 110, 1024);
	public static UVRegion Menu_Levels_Palette = new UVRegion(309, 351, 136, 110, 1024);
	public static UVRegion Menu_Ok = new UVRegion(448, 335 , 80 , 79 , 1024);
	public static UVRegion Menu_Player_Background = new UVRegion(548, 170, 128, 110, 1024);
	public static UVRegion Menu_Player_Bar = new UVRegion(0, 351, 271, 36 , 1024);
	public static UVRegion Menu_Player_Brush = new UVRegion(448, 417, 61 , 71 , 1024);
	public static UVRegion Menu_Player_Dif_Easy = new UVRegion(687, 130, 76 , 29 , 1024);
	public static UVRegion Menu_Player_Dif_Hard = new UVRegion(309, 464, 79 , 26 , 1024);
	public static UVRegion Menu_Player_Dif_Normal = new UVRegion(0, 478, 123, 29 , 1024);
	/// <summary>
	/// The four human-player bars share a size of 156x54 and differ only in position.
	/// </summary>
	public static UVRegion Menu_Player_Human1 = new UVRegion(0, 421, 156, 54 , 1024);
	public static UVRegion Menu_Player_Human2 = new UVRegion(389, 108, 156, 54 , 1024);
	public static UVRegion Menu_Player_Human3 = new UVRegion(515, 0 , 156, 54 , 1024);
	public static UVRegion Menu_Player_Human4 = new UVRegion(389, 165, 156, 54 , 1024);
	public static UVRegion Menu_Player_WinnerBar = new UVRegion(797, 0 , 90 , 66 , 1024);
	public static UVRegion Menu_Star = new UVRegion(515, 57 , 30 , 28 , 1024);

	public static float Menu_Backgrounds = 1024f;
	/// <summary>
	/// 512x384 pixels gives W = 0.5 and H = 0.375. The game-over image starts just below it, at
	/// V≈0.378.
	/// </summary>
	public static UVRegion Bkg_Battle = new UVRegion(0, 0  , 512, 384, 1024);
	public static UVRegion Bkg_GameOver = new UVRegion(0, 387, 512, 384, 1024);
}
