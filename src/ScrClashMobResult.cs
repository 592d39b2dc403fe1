/*
 * After a clash mob battle, shows the mob's progress as it stood, then works out this match's
 * contribution by mob type. It caps the new total at the target, stores it, reports it to
 * I2Service and saves. The progress bar animates from the old total to the new one after a delay.
 * Both this screen and the mob screen read ScrClashMob.CurrentClashMob.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 414

public class ScrClashMobResult : MonoBehaviour 
{
	public UILabel Title;
	public UILabel ProgressLabel;
	public UILabel TimeLeft;
	public UILabel Reward;
	public UISlider ProgressSlider;
	
	private void OnEnable()
	{
		// Values are shown before EvaluateChallengeScore raises ScoreCurrent, so the bar starts at
		// the old total.
		SetCurrentChallengeValues();
		EvaluateChallengeScore();
	}

	private void SetCurrentChallengeValues() 
	{
		cClashMob Data = ScrClashMob.CurrentClashMob;

		ShowProgress (Data.ScoreCurrent);

       	// 1 day -> 8.6400e^4
		const int Day = 86400;
		const int Hour = 3600;
		const int Min = 60;
        int Seconds = (int)Mathf.Max(60, (Data.EndTime - Time.realtimeSinceStartup));

        // round the seconds, minutes or days
        if (Seconds < Hour)
            TimeLeft.text = Seconds / Min + " min";
		else if (Seconds < Day)
            TimeLeft.text = Seconds / Hour + " hours";
		else
			TimeLeft.text = Seconds / Day + " days";

		Reward.text = Data.NumRewardCoins.ToString();
	}

	private void ShowProgress(int Current)
	{
		int Target = ScrClashMob.CurrentClashMob.ScoreTarget;
		// Values above the target are shown as the target.
		Current = Mathf.Min (Current, Target);

		ProgressLabel.text=string.Format("{0:N0}  [A0A0ff]/[-]  {1:N0}", Current,ScrClashMob.CurrentClashMob.ScoreTarget);
        float Ratio = Target <= 0 ? 0 : Mathf.Clamp01((float)Current / Target);
        ProgressSlider.value = Mathf.Max(0.04f,Ratio);
	}

	protected void EvaluateChallengeScore() 
	{
        byte HumanColorIndex = cPaintMap.GetColorOfHuman();

		int Increment = 0;
		int Score = ScrClashMob.CurrentClashMob.ScoreCurrent;
		// Types not listed leave the increment at 0 and the title unchanged.
		switch(ScrClashMob.CurrentClashMob.Type)
		{
		    case eClashMobType.PAINT_AMOUNT:
		    {
                // Coverage is a fraction: 0.376 becomes 37 percent after flooring.
                Increment = Mathf.FloorToInt(cGame.PaintMap.GetColorCoveragePct(HumanColorIndex) * 100);
				Title.text = "YOU HAVE COMPLETED " + Increment + " PERCENT";
		    }
		    break;
		
			case eClashMobType.PICK_POWERUPS:
		    {
				Increment = cGame.GameType.NumPickedPowerUps;
				Title.text = "YOU HAVE PICKED " + Increment + " POWERUPS";
		    }
		    break;

			case eClashMobType.BATTLES:
			{
                Title.text = "YOU HAVE COMPLETED A BATTLE";
				Increment = 1;
			    }
			  break;

			case eClashMobType.VICTORIES:
		    {
			if(cPaintMap.IsTheWinnerAHuman())
			{
			 Title.text = "VICTORY!";
			 Increment = 1;
			}else
			{
			 Title.text = "YOU HAVE LOST THE BATTLE";
			 Increment = 0;
			}
		    }
		    break;
          }

		// Avoid exceed goal
		Score = Mathf.Min (Score + Increment, ScrClashMob.CurrentClashMob.ScoreTarget);
      
	    // With current 90, increment 20 and target 100, the total is capped at 100 and the bar
	    // animates from 90 to 100.
	    StartCoroutine( UpdateScore(ScrClashMob.CurrentClashMob.ScoreCurrent, Score, ScrClashMob.CurrentClashMob.ScoreTarget) );
		ScrClashMob.CurrentClashMob.ScoreCurrent = Score;	// kept even if the screen closes before the count-up ends
		
		// Only a positive contribution is sent, and it is the increment rather than the total. The
		// mob ID is added to PlayedClashMobs only once.
		if (Increment > 0)
        {
            I2Service.SendClashMobScore(ScrClashMob.CurrentClashMob.ID, Increment);

            if (!GameState.Data.PlayedClashMobs.Contains(ScrClashMob.CurrentClashMob.ID))
            {
                GameState.Data.PlayedClashMobs.Add(ScrClashMob.CurrentClashMob.ID);
            }            
        }
		
		// Queda salvo
		GameState.Save();
    }

    IEnumerator UpdateScore(int Current, int New, int Target)
    {
        float AnimLength = 1.0f;
        // The bar waits 1.5 s, then moves over 1 s of real time while the slider's AudioSource, if
        // it has one, plays.
        yield return new WaitForSeconds(1.5f);
		if(ProgressSlider.GetComponent<AudioSource>()!=null)
		{
		   ProgressSlider.GetComponent<AudioSource>().Play();
		}

		float InitialTime = Time.realtimeSinceStartup;
		while ((Time.realtimeSinceStartup - InitialTime) < AnimLength)
        {
			float delta = Time.realtimeSinceStartup - InitialTime;
			float Factor = Mathf.Clamp01(delta / AnimLength);
            float Value = Mathf.Lerp(Current, New, Factor);
            ShowProgress((int)Value);
            yield return null;
        }

		if(ProgressSlider.GetComponent<AudioSource>()!=null)
		{
		 ProgressSlider.GetComponent<AudioSource>().Stop();
		}

		// Sets the exact end value, since the loop stops before the last frame reaches it.
		ShowProgress(New);
    }
}
