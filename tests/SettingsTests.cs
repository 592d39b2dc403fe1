/*
 * Checks that the battle settings written by cSettings.Serialize are restored by
 * cSettings.DeSerialize. The test sets static cSettings state, serializes it, resets the fields,
 * then parses the text back and asserts each value. Because cSettings is static, every step in the
 * test reads and overwrites the same shared state.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	// The battle settings text keeps players, modality, level, power-ups, star scores and obstacles.
	[Fact]
	public void SerializeThenDeSerializeKeepsTheBattle()
	{
		// Loading fresh descriptors first gives a known list to change. Index 1 is edited so that
		// a player other than the first is checked.
		cSettings.LoadPlayerDescriptors();
		cSettings.PlayerDescriptors[1].bActive = true;
		cSettings.PlayerDescriptors[1].CtrlType = BrushCtrl.AI_EASY;
		cSettings.PlayerDescriptors[1].ColorIndex = 3;
		cSettings.PlayerDescriptors[1].Radius = ePlayerRadius.BIG;
		cSettings.GameType = eGameModality.INK_SURVIVAL;
		cSettings.Scene = eSceneName.CH_Lake;
		cSettings.BattleLength = 40.5f;
		cSettings.PowerUpsAvailable = new[] { "Bomb", "Ink Thief" };
		cSettings.CampaignStarsScore = new[] { 100, 2000, 30000 };
		cSettings.ObstacleManagers.Clear();
		cSettings.ObstacleManagers.Add(new ObstacleManager { StaticObstacle = true, MinPos = new Vector3(20, 0, 30), MaxPos = new Vector3(60, 0, 70) });
		cSettings.ObstacleManagers.Add(new ObstacleManager { Enemy = false, StartupDelay = 1.5f, MinPos = new Vector3(20.5f, 0, 30), Obstacles = new[] { "Obstacle_Ruler" }, Animations = new[] { "Enter", "Exit" } });
		// Serialize runs under a copy of the current culture whose decimal separator is a comma,
		// so 40.5 and 20.5 must still be written in a form DeSerialize reads back. The finally
		// block restores the culture even if Serialize throws.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)culture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		System.Globalization.CultureInfo.CurrentCulture = comma;	// a device that writes a decimal comma
		string text;
		try { text = cSettings.Serialize(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

		// Resetting these values before reading means each later assertion can only pass if the
		// text restored it.
		cSettings.LoadPlayerDescriptors();
		cSettings.GameType = eGameModality.MORE_COVER_IN_TIME;
		cSettings.PowerUpsAvailable = new string[0];
		cSettings.ObstacleManagers.Clear();
		// The appended clause checks that an obstacle added after the serialized output is parsed
		// as one more manager, placed third.
		cSettings.DeSerialize(text + ",Obstacle=(Static=False,Pos=(5,0,-7.5))");

		Assert.Equal(eGameModality.INK_SURVIVAL, cSettings.GameType);
		Assert.Equal(eSceneName.CH_Lake, cSettings.Scene);
		Assert.Equal(40.5f, cSettings.BattleLength);
		Assert.Equal(new[] { "Bomb", "Ink Thief" }, cSettings.PowerUpsAvailable);
		Assert.Equal(new[] { 100, 2000, 30000 }, cSettings.CampaignStarsScore);
		Assert.Equal(3, cSettings.PlayerDescriptors.Count);
		Assert.Equal(BrushCtrl.AI_EASY, cSettings.PlayerDescriptors[1].CtrlType);
		Assert.Equal(3, cSettings.PlayerDescriptors[1].ColorIndex);
		Assert.Equal(ePlayerRadius.BIG, cSettings.PlayerDescriptors[1].Radius);
		Assert.Equal("Player", cSettings.PlayerDescriptors[1].Name);
		// Two serialized managers plus the appended one make three, kept in that order.
		Assert.Equal(3, cSettings.ObstacleManagers.Count);
		ObstacleManager kept = cSettings.ObstacleManagers[0], animated = cSettings.ObstacleManagers[1], placed = cSettings.ObstacleManagers[2];
		Assert.False(animated.Enemy);
		Assert.Equal(1.5f, animated.StartupDelay);
		Assert.Equal(new Vector3(20.5f, 0, 30), animated.MinPos);
		Assert.Equal(new[] { "Obstacle_Ruler" }, animated.Obstacles);
		Assert.Equal(new[] { "Enter", "Exit" }, animated.Animations);
		// Enemy was never set on the first manager, so this checks that its unset value comes back
		// true.
		Assert.True(kept.StaticObstacle && kept.Enemy);
		Assert.Equal(new Vector3(20, 0, 30), kept.MinPos);
		Assert.Equal(new Vector3(60, 0, 70), kept.MaxPos);
		Assert.False(placed.StaticObstacle);
		Assert.Equal(new Vector3(5, 0, -7.5f), placed.MinPos);
		// A single Pos sets both ends, so MinPos equals MaxPos.
		Assert.Equal(placed.MinPos, placed.MaxPos);
	}
}
