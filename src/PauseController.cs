/*
 * Delayed action that pauses or resumes the game according to Pause, unless a network connection
 * has remote players with owners. It sets time scale to 0 or 1, deactivates GameObjects on pause
 * and reactivates them on resume, broadcasts OnPause under the game's parent, and tells each
 * player's power-ups.
 */
using UnityEngine;

public class PauseController : DelayedAction {

    public bool             Pause           = false;
    public Object[]         GameObjects;

    public override void Execute() {
        // The pause cant be done if there are the game in network mode, and if there are remote players with owner
        if(NetworkManager.IsConnected() && AreThereRemotePlayersWithOwner())
            return;

        Time.timeScale          = Pause ? 0 : 1;
        ActivateObjects(GameObjects, !Pause);

        cGame.Game.transform.parent.BroadcastMessage("OnPause", Pause);

		// Walks power-ups from the end, so removing the current one during OnPause leaves the
		// remaining indices valid.
		foreach(cPlayer mPlayer in cGame.Players)
			for(int a=mPlayer.PowerUps.Count - 1; a>=0;--a)
				mPlayer.PowerUps[a].OnPause(Pause);
    }

    void ActivateObjects(Object[] Objects, bool Activate ) {
        for (int a = 0; a < Objects.Length; a++) {
            // Entries that are neither GameObjects nor MonoBehaviours are left untouched.
            if(Objects[a] as GameObject != null)                    ((GameObject)Objects[a]).SetActive(Activate);
            else if(Objects[a] as MonoBehaviour != null)            ((MonoBehaviour)Objects[a]).enabled = Activate;
        }
    }

    bool AreThereRemotePlayersWithOwner () {
        foreach(cPlayerDescriptor mPlayerDesc in cSettings.PlayerDescriptors) {
            if(mPlayerDesc.IsRemote() && mPlayerDesc.HasOwner())
                return true;
        }

        return false;
    }
    
}
