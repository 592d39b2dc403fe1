/*
 * Coverage-in-time match where each player's ink time drains while they are not in the air;
 * DoesAnyPlayerHasInk reports whether anyone still has ink.
 */
using UnityEngine;

public class cGameType_InkSurvival : cGameType_MoreCoverInTime
{

	public cGameType_InkSurvival()
	{
	}
	
	public override void Initialize()
	{
		base.Initialize();
		Name = "INK SURVIVAL";
	}

	public bool DoesAnyPlayerHasInk()
	{
		foreach (cPlayer player in cGame.Players)
		{
			if ( player.bHasInk && player.InkAvailableTime > 0f)
				return true;
		}

		return false;
	}


	public override void CustomUpdate()
	{
		// The base update runs first and may end the game, after which the ink stops draining. Ink
		// time is clamped at 0.
		base.CustomUpdate();

		if ( !IsPlaying || NetworkManager.IsClient())
			return;

		foreach (cPlayer player in cGame.Players)
		{

			if ( !player.IsOnAir())
			player.InkAvailableTime = Mathf.Max(0f, player.InkAvailableTime - Time.deltaTime);
		}
	}
}
