/*
 * Timed coverage match: CurrentTime runs up to TotalTime, which ends the game, and rank points are
 * added at each segment along the way.
 */
using UnityEngine;

public class cGameType_MoreCoverInTime : cGameType
{
	float NextScoreTime;
	float ScoreSegmentTime;

	public override void Initialize()
	{
		base.Initialize();
		Name = "MORE COVER IN TIME";
		CurrentTime = 0;
	
		InitializePlayersStats();
		// With TotalTime 62, segments are 15 s long. Awards happen at 15, 30 and 45 s; at 60 s the
		// award is skipped because it falls within half a segment (7.5 s) of the end.
		ScoreSegmentTime = Mathf.Max(0f, (TotalTime - 2f) / 4f);
		NextScoreTime = ScoreSegmentTime;
    }

	public override  void CustomUpdate()
	{
		if ( !IsPlaying || NetworkManager.IsClient())
			return;

		if ( CurrentTime < TotalTime)
		{
			CurrentTime += Time.deltaTime;

			NextScoreTime -= Time.deltaTime;
			if ( NextScoreTime <= 0f)
			{
				if ( CurrentTime < TotalTime - (ScoreSegmentTime * 0.5f))
				{
					AddRankToScore(cPlayer.ScoreValue_PositionEverySegmentEnd);
					NextScoreTime = ScoreSegmentTime;
				}
			}

			if ( CurrentTime >= TotalTime)
			{
				GameOver();
			}
			else
			{
				base.CustomUpdate();
			}
		}
	}

	public override void DoGameOver()
	{
	base.DoGameOver();

    }
}
