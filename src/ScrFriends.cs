/*
 * Builds a friends leaderboard under a grid. ShowFriends clears the old rows, sorts GameState's
 * friend list by score, and places the player's own row among friends with positive scores, with
 * the invite row last. Scores are per campaign level when one is given and otherwise the challenge
 * score. The screen also sets up a fixed four-player challenge in cSettings and opens the battle
 * scene.
 */
using UnityEngine;
using Prime31;
using System;

#pragma warning disable 414

public class ScrFriends : MonoBehaviour
{
	public GameObject PrefabPersonFriend;
	
	public Transform PersonSelf;
	public Transform InviteFriends;
	public Transform PlayersRoot;
	
	private void OnEnable()
	{
        ShowFriends(transform, PersonSelf, InviteFriends, PlayersRoot, PrefabPersonFriend);
	}

	public static void ShowFriends(Transform ScrRoot, Transform personSelf, Transform inviteFriends, Transform playersRoot, GameObject PrefabPersonFriend, int CampaignLevel = -1)
	{
		// Move self physical position to be disabled
		personSelf.parent = ScrRoot;

		// Move the invite friends object
		inviteFriends.parent = ScrRoot;

		// Remove the friends and update the children list
		while (playersRoot.childCount > 0)
		{
            // The self and invite rows were moved out first, so this loop does not destroy them.
            // Each child is detached before Destroy, which only takes effect later in the frame;
            // without that, childCount would not drop and the loop would never end.
            Transform Child = playersRoot.GetChild(0);
			Child.parent=null;
			Destroy(Child.gameObject);
		}

        // Sort friends
        GameState.Data.Friends.Sort((f1, f2) =>
        {
            // Descending order, so higher scores come first.
            return GetScore(f2, CampaignLevel) - GetScore(f1, CampaignLevel);
        });

		// Insert 
		bool ExistsMyPosition = false;
        int MyScore = GetScore(GameState.Data.MyData, CampaignLevel);
        for (int I = 0; I < GameState.Data.Friends.Count; I++)
		{
			AccountData Friend = GameState.Data.Friends[I];
			int FriendScore = GetScore(Friend, CampaignLevel);
			// Friends without a positive score are left off the board.
			if (FriendScore <= 0)
				continue;

			// The player goes before the first friend with a strictly lower score, so a tie places
			// the friend above. With friends at 500, 300 and 100 and an own score of 300, the
			// order is 500, friend 300, YOU, 100.
			if (!ExistsMyPosition && FriendScore < MyScore)
			{
				AddFriend(personSelf, "YOU", MyScore, false, playersRoot);
				ExistsMyPosition=true;
			}

			GameObject item = Instantiate(PrefabPersonFriend);
			AddFriend(item.transform, Friend.Name, FriendScore, true, playersRoot);
		}

		if (!ExistsMyPosition)
		{
            AddFriend(personSelf, "YOU", MyScore, false, playersRoot);
		}
			
		// Invite friends is the last one
		inviteFriends.parent = playersRoot;
		inviteFriends.name = playersRoot.childCount.ToString("00000");

		playersRoot.GetComponent<UIGrid>().Reposition();

		UIPanel panel = NGUITools.FindInParents<UIPanel>(playersRoot);
		panel.Refresh();
	}


    public static int GetScore(AccountData Friend, int Level)
    {
		// Any level above 0 selects that level's score; the default -1 selects the challenge
		// score.
		return (Level > 0) ? Friend.GetLevelScore(Level) : Friend.CurrentChallengeScore;
    }

	public static void AddFriend(Transform Obj, string Name, int Score, bool RandomSprite, Transform PlayersRoot)
    {
        // Zero-padded position names such as 00003 keep name order equal to insertion order.
        Obj.name = PlayersRoot.childCount.ToString("00000");
        Obj.parent = PlayersRoot;
        Obj.localScale = Vector3.one;

        if (RandomSprite)
        {
            // Random.Range with ints excludes the maximum, so one of mesh types 0 to 7 is picked.
            string SpriteName = cPlayerDescriptor.GetSpriteNameOfMeshType((ePlayerMesh)UnityEngine.Random.Range(0, 8));
            Obj.FindChild("Avatar").GetComponent<UISprite>().spriteName = SpriteName;
        }
            
        Obj.FindChild("Name").GetComponent<UILabel>().text = Name;
        Obj.FindChild("score").GetComponent<UILabel>().text = Score.ToString();
    }

    public void PlayChallenge()
	{
        string ChallengeSerialized = "Length=5,"
                                    + "Modality=MORE_COVER_IN_TIME,"
                                    + "Level=NOTEBOOK,"
                                    + "Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=1, AI=HUMAN_1, Mesh=0, Name='You'),"
                                    + "Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=5, AI=AI_HARD, Mesh=1, Name='AI'),"
                                    + "Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=6, AI=AI_HARD, Mesh=3, Name='AI'),"
                                    + "Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=7, AI=AI_HARD, Mesh=2, Name='AI')";
        cSettings.DeSerialize(ChallengeSerialized);
        cSettings.LevelNum = 1;
        cSettings.LevelName = "CHALLENGE";

		cSettings.SessionType=eSessionType.CHALLENGE;
        cSettings.CurrentCampaignLevelIsInSwamp = false;
    }

	public void StartBattle()
	{
		NetworkManager.OpenScene(cSettings.Scene);
	}

	public void PostToInviteFriends()
	{
		SocialManager.InviteFriends();
	}


}
