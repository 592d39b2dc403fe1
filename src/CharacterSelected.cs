/*
 * When clicked, stores this button's mesh type on the shared current player, then runs the
 * brush-selection screen transition.
 */
using UnityEngine;

public class CharacterSelected : MonoBehaviour {

	public ePlayerMesh MeshType;
	public GameObject ScreenBrushSelection;
	//-------------------------------------------------------------
	private void OnClick()
	{
		MenuScreenBattle_MainSetup.CurrentPlayer.MeshType = MeshType;
		ScreenBrushSelection.GetComponent<ScreenTransition>().Execute();
	}

}
