using UnityEngine;
using Xunit;

public class SettingsTests
{
	// G1: the battle settings text keeps players, modality, level, power-ups, star scores and obstacles.
	[Fact]
	public void SerializeThenDeSerializeKeepsTheBattle()
	{
		cSettings.LoadPlayerDescriptors();
		cSettings.PlayerDescriptors[1].bActive = true;
		cSettings.PlayerDescriptors[1].CtrlType = BrushCtrl.AI_EASY;
		cSettings.PlayerDescriptors[1].ColorIndex = 3;
		cSettings.PlayerDescriptors[1].Radius = ePlayerRadius.BIG;
		cSettings.GameType = eGameModality.INK_SURVIVAL;
		cSettings.Scene = eSceneName.CH_Lake;
		cSettings.BattleLength = 40;
		cSettings.PowerUpsAvailable = new[] { "Bomb", "Ink Thief" };
		cSettings.CampaignStarsScore = new[] { 100, 2000, 30000 };
		cSettings.ObstacleManagers.Clear();
		cSettings.ObstacleManagers.Add(new ObstacleManager { StaticObstacle = true, MinPos = new Vector3(20, 0, 30), MaxPos = new Vector3(60, 0, 70) });
		string text = cSettings.Serialize();

		cSettings.LoadPlayerDescriptors();
		cSettings.GameType = eGameModality.MORE_COVER_IN_TIME;
		cSettings.PowerUpsAvailable = new string[0];
		cSettings.ObstacleManagers.Clear();
		cSettings.DeSerialize(text + ",Obstacle=(Static=False,Pos=(5,0,-7.5))");

		Assert.Equal(eGameModality.INK_SURVIVAL, cSettings.GameType);
		Assert.Equal(eSceneName.CH_Lake, cSettings.Scene);
		Assert.Equal(40f, cSettings.BattleLength);
		Assert.Equal(new[] { "Bomb", "Ink Thief" }, cSettings.PowerUpsAvailable);
		Assert.Equal(new[] { 100, 2000, 30000 }, cSettings.CampaignStarsScore);
		Assert.Equal(3, cSettings.PlayerDescriptors.Count);
		Assert.Equal(BrushCtrl.AI_EASY, cSettings.PlayerDescriptors[1].CtrlType);
		Assert.Equal(3, cSettings.PlayerDescriptors[1].ColorIndex);
		Assert.Equal(ePlayerRadius.BIG, cSettings.PlayerDescriptors[1].Radius);
		Assert.Equal("Player", cSettings.PlayerDescriptors[1].Name);
		Assert.Equal(2, cSettings.ObstacleManagers.Count);
		ObstacleManager kept = cSettings.ObstacleManagers[0], placed = cSettings.ObstacleManagers[1];
		Assert.True(kept.StaticObstacle && kept.Enemy);
		Assert.Equal(new Vector3(20, 0, 30), kept.MinPos);
		Assert.Equal(new Vector3(60, 0, 70), kept.MaxPos);
		Assert.False(placed.StaticObstacle);
		Assert.Equal(new Vector3(5, 0, -7.5f), placed.MinPos);
		Assert.Equal(placed.MinPos, placed.MaxPos);
	}
}
