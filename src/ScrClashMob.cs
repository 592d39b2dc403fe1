/*
 * Shows the clash mob held in the static CurrentClashMob, which must be set before the screen is
 * enabled and is also read by the result screen. It writes the progress, time left, reward and a
 * verb for the mob type. StartClashMob loads the mob's descriptor into cSettings and marks the
 * session as a clash mob.
 */
using UnityEngine;
using System;

#pragma warning disable 414

public class ScrClashMob : MonoBehaviour 
{
	[HideInInspector]
	public static cClashMob CurrentClashMob = null;
	
	public UILabel Descriptor;
	public UILabel Title;
	public UILabel ProgressLabel;
	public UILabel TimeLeft;
	public UILabel Reward;
	public UILabel ActionType;
	public UISlider ProgressSlider;
	
	private void OnEnable()
	{
    	ProgressLabel.text = string.Format("{0:N0}  [A0A0ff]/[-]  {1:N0}", CurrentClashMob.ScoreCurrent, CurrentClashMob.ScoreTarget);

        // A target of zero or less shows empty progress, and the slider never drops below 0.04, so
        // a sliver stays visible.
        float Ratio = CurrentClashMob.ScoreTarget <= 0 ? 0 : Mathf.Clamp01((float)CurrentClashMob.ScoreCurrent/CurrentClashMob.ScoreTarget);
		ProgressSlider.value= Mathf.Max(0.04f, Ratio);

       	// 1 day -> 8.6400e^4
		const int Day = 86400;
		const int Hour = 3600;
		const int Min = 60;
        // EndTime is compared against realtimeSinceStartup, and anything under a minute left shows
        // as 1 min. Division truncates, so 5400 s shows 1 hours.
        int Seconds = (int)Mathf.Max(60, (CurrentClashMob.EndTime - Time.realtimeSinceStartup));

        // round the seconds, minutes or days
		if (Seconds < Hour)
			TimeLeft.text = Seconds / Min + " min";
		else if (Seconds < Day)
			TimeLeft.text = Seconds / Hour + " hours";
		else
			TimeLeft.text = Seconds / Day + " days";

		Title.text = CurrentClashMob.Title;
		Reward.text = CurrentClashMob.NumRewardCoins.ToString();
        Descriptor.text = CurrentClashMob.Description;

		  switch (CurrentClashMob.Type)
		  {
		    case eClashMobType.PAINT_AMOUNT:
		    {
				ActionType.text="PAINT:";
		    }
		    break;
		
			case eClashMobType.PICK_POWERUPS:
		    {
				ActionType.text="PICK POWERS:";
		    }
		    break;

			case eClashMobType.VICTORIES:
			{
				ActionType.text="VICTORIES:";
			   }
			  break;
			
			case eClashMobType.BATTLES:
		    {
				ActionType.text="BATTLES:";
		    }
		    break;

            default:
            {
				ActionType.text="PAINT:";
            }
            break;
        }

	}

    public void StartClashMob()
    {
        cSettings.DeSerialize(CurrentClashMob.Descriptor);

        cSettings.SessionType = eSessionType.CLASHMOB;
    }
}
