/*
 * Shows the human's score from this match beside the saved challenge score when the screen is
 * enabled.
 */
using UnityEngine;

#pragma warning disable 414

public class ScrChallengeResultLoose : MonoBehaviour
{
    public UILabel LabelNewScore;
    public UILabel LabelOldScore;

    public void OnEnable() 
	{
	LabelNewScore.text = cPaintMap.GetScoreOfHuman(0).ToString();
	LabelOldScore.text = GameState.Data.MyData.CurrentChallengeScore.ToString();
	}
}
