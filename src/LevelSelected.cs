/*
 * On click, stores this button's level as the chosen scene and runs the screen transition.
 */
using UnityEngine;

public class LevelSelected : MonoBehaviour {

	public eSceneName Level;
	public GameObject ScreenLevelSelected;
	//-------------------------------------------------------------
	private void OnClick()
	{
		cSettings.Scene = Level;
		ScreenLevelSelected.GetComponent<ScreenTransition>().Execute();
	}
}
