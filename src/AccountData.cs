/*
 * Keeps the local user's email, name, social ID, challenge score and per-level campaign scores,
 * and turns them into a LitJson object and back under the same keys. Campaign scores are stored by
 * level number minus one, and -1 marks a slot with no score.
 */
using System;
using UnityEngine;
using LitJson;

// AccountData gestiona la información de la cuenta del usuario local
public class AccountData : I2AccountData {
	public int									CurrentChallengeScore;  // puntuación para el challenge actual hoy
	public int[]								CampaignLevelScore = new int[0];

	public override void DeserializeData(JsonData Data) {
		eMail = (string) Data["eMail"];
		Name =  (string) Data["Name"];
		SocialID = (string) Data["SocialID"];
		CurrentChallengeScore = (int) Data["CurrentChallengeScore"];
		CampaignLevelScore = JsonMapper.ToObject<int[]>(Data["CampaignLevelScore"].ToJson());
	}

	public override JsonData SerializeData() {
		JsonData Result = new JsonData();
		Result["eMail"] = new JsonData(eMail);
		Result["Name"] = new JsonData(Name);
		Result["SocialID"] = new JsonData(SocialID);
		Result["CurrentChallengeScore"] = new JsonData(CurrentChallengeScore);
		Result["CampaignLevelScore"] = JsonMapper.ToObject(JsonMapper.ToJson(CampaignLevelScore));
		return Result;
	}

	/// <summary>
	/// Level 1 reads index 0. A request outside the array gives -1 when the index is above 0 and 0
	/// otherwise: with two stored scores, level 5 gives -1, while level 1 on an empty array gives
	/// 0.
	/// </summary>
	public int GetLevelScore(int LevelNum) {
		LevelNum--;
		if ((CampaignLevelScore == null) || (CampaignLevelScore.Length <= LevelNum) || (LevelNum < 0)) return LevelNum > 0 ? -1 : 0;
		return CampaignLevelScore[LevelNum];
	}

	/// <summary>
	/// A larger level grows the array and fills the new slots with -1. From length 2, level 5
	/// resizes to 5, sets slots 2-4 to -1, then writes Score into slot 4.
	/// </summary>
	public void SetLevelScore(int LevelNum, int Score) {
		LevelNum--;
		if (CampaignLevelScore.Length <= LevelNum) {
			int j = CampaignLevelScore.Length;
			Array.Resize<int>(ref CampaignLevelScore, LevelNum + 1);
			for (int k = j, KCount = CampaignLevelScore.Length; k < KCount; k++) {
				CampaignLevelScore[k] = -1;
			}
		}
		CampaignLevelScore[LevelNum] = Score;
	}
	
	public int GetChallengeScore() {
		return CurrentChallengeScore;
	}
	
	public bool HasMadeBigPurchase() {
		return true;
	}
}
