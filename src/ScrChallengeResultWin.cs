/*
 * Runs the challenge victory screen. OnEnable captures the human's new score and lists friends by
 * challenge score. The public steps that follow count up the earnings label, swap in the new score
 * and animate the ranking. StartRewardsCountDown moves the player's row past each friend it
 * overtook, awards coins and saves the new challenge score.
 */
using UnityEngine;
using System.Collections;
using Prime31;

#pragma warning disable 414

public class ScrChallengeResultWin : MonoBehaviour
{
    public UILabel LabelEarnings;
    public UILabel LabelScore;
    public GameObject PointsIcon;
    public GameObject RewardLabel;

	public GameObject PrefabPersonFriend;
	public Transform PersonSelf;
	public Transform InviteFriends;
	public Transform PlayersRoot;

    private int mNewScore;
    private int mRewards;
	
	public void OnEnable()
	{
        mNewScore = cPaintMap.GetScoreOfHuman(0);
        LabelEarnings.text = "0";
		LabelScore.text = GameState.Data.MyData.CurrentChallengeScore.ToString();
		ScrFriends.ShowFriends(transform, PersonSelf, InviteFriends, PlayersRoot, PrefabPersonFriend);
	}

	public void StartScoreCountDown()
	{
		StartCoroutine(CountDownEffect(LabelEarnings, 0, mNewScore,0.6f));
	}

	public void ReplaceOldScoreByNew()
	{
        LabelScore.text = mNewScore.ToString();
	}
			
	 public void StartRewardsCountDown()
	 {
        float MovementTime = 0.7f;
        mRewards = 0;
	
        int RankIndex = 0;
	    PersonSelf.FindChild("score").GetComponent<UILabel>().text = mNewScore.ToString();
	    
        // The last child is skipped, since ShowFriends places the invite row at the end.
        for (int I = 0, Count = PlayersRoot.childCount-1; I < Count; I++)
        {			
            Transform Row = PlayersRoot.GetChild(I);
            if (Row == PersonSelf)
                continue;

            int Score = int.Parse(Row.FindChild("score").GetComponent<UILabel>().text);
            // A friend counts as passed only if their score lies strictly between the old best and
            // the new score. With old 100, new 300 and friends at 250 and 150, both friends drop
            // 90 units, the player's row rises 180 and the reward is 20 coins.
            if ( mNewScore > Score && Score > GameState.Data.MyData.CurrentChallengeScore)
            {
                RankIndex++;
                                
                TweenPosition.Begin(Row.gameObject,
                                       MovementTime,
                                       Row.localPosition-new Vector3(0,90,0));
            }
	     }
         
	     TweenPosition.Begin(PersonSelf.gameObject, 
                                   MovementTime,
                                   PersonSelf.localPosition+new Vector3(0,90*RankIndex,0));


        // Stars
        int RewardsStars = 10;
        mRewards += RewardsStars * RankIndex;
  

        // Countdown
		StartCoroutine(CountDownEffect(LabelEarnings, 0, mRewards,MovementTime));

			
		// Only updates the new score
        GameState.Data.MyData.CurrentChallengeScore = mNewScore;

        GameState.Data.NumCoins += mRewards;
		GameState.Save();
    }

	private IEnumerator CountDownEffect(UILabel Label, int Start, int End, float effectTime = 0.6f)
	{
		float elapsedTime = 0;
		// The loop runs for one second of real time, while the value reaches End after effectTime;
		// with a shorter effectTime the label holds at End for the rest.
		while(elapsedTime<1)
		{
			elapsedTime += RealTime.deltaTime;
			float t = Mathf.Clamp01(elapsedTime / effectTime);
			int v = (int)Mathf.Lerp(Start, End, t);
			Label.text = v.ToString();
			
			yield return null;
		}
		
		Label.text = End.ToString();
	}
}
