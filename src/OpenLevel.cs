/*
 * Delayed action that restores normal time scale, stores the menu screen to open after loading and
 * opens the chosen scene through NetworkManager.
 */
using UnityEngine;

public class OpenLevel : DelayedAction {
    public eSceneName               Scene                       = eSceneName.Menu;
    public eMenuScenes              ScreenToOpenAfterLoad;
  
	
	public override void Execute	() {
        Time.timeScale              = 1;
        cSettings.ScreenToOpenAfterLoad = ScreenToOpenAfterLoad;    
        NetworkManager.OpenScene(Scene);
	}

    public void ActivateCollider() {
        transform.GetComponent<BoxCollider>().enabled = true;
    }
}
