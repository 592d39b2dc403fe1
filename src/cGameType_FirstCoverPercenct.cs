/*
 * Ends the match as soon as any of colours 1 to 8 covers PercentToWin (25) percent, with coverage
 * floored to whole percents.
 */
using UnityEngine;

public class cGameType_FirstCoverPercenct : cGameType
{
	float GreatestPercent;
	float PercentToWin = 25f;

	public override void Initialize()
	{
		base.Initialize();
		Name = "FIRST COVER PERCENT";
		CurrentTime = 0;
		TotalTime = cSettings.BattleLength;
	
		InitializePlayersStats();
	}

	public override void CustomUpdate()
	{
		if ( !IsPlaying || NetworkManager.IsClient())
			return;

		
	
		GreatestPercent = 0f;

		for ( int i = 1; i <= 8; i++)
		{
			float PCT = Mathf.Floor(cGame.PaintMap.aColorCoverage[i] * 100 / 262144f);
			
			if ( GreatestPercent < PCT)
			GreatestPercent = PCT;
			
			if ( PCT >= PercentToWin)
			{
				GameOver();
				return;
			}
		}

		base.CustomUpdate();
	}

	
	public override float GetTimeLefting()
	{
		// Reports half the missing percentage as the time left; with the best colour at 15%, this
		// gives (25-15)*0.5 = 5.
		return Mathf.Max(0, PercentToWin - GreatestPercent) * 0.5f;
	}
}
