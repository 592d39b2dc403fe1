/*
 * Fills a fixed eight-slot score table each time the component is enabled. Each slot below the
 * player count gets the player's colour, mesh sprite and a status label; the remaining slots are
 * greyed and hidden. It also shows the camera type, and ToogleCameraMode switches it.
 */
using UnityEngine;

public class ScoreList : MonoBehaviour 
{
	public UISprite[]			ScoreSpriteList;
	public UILabel[]			ScoreLabelList;
	public UISprite[]			MainScoreSprites;
	public UILabel				LabelCameraType;

	public virtual void OnEnable () {
		ShowScores();
		// Drops the first five characters of the camera type's enum name.
		LabelCameraType.text = cGame.pCamera.CameraType.ToString().Substring(5);
	}

	public virtual void InitScore () {

	}

	void ShowScores() {
		int numPlayers			= cGame.Players.Count;
		
		Color colorTemp;
		
		// Runs eight times regardless of array length, so every list needs at least eight entries.
		for(int i = 0; i < 8; i++){
			if(i < numPlayers) {
				byte ColorIndex		= cSettings.PlayerDescriptors[i].ColorIndex;
				
				colorTemp					= cPaintMap.GetColorFromIndex(ColorIndex);
				ScoreSpriteList[i].color		= new Color(colorTemp.r, colorTemp.g, colorTemp.b, 0.784f);
				ScoreSpriteList[i].transform.parent.GetComponent<UISlider>().value = 1;
				MainScoreSprites[i].color		= new Color(colorTemp.r, colorTemp.g, colorTemp.b, 255.0f/255.0f);
				MainScoreSprites[i].spriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(cSettings.PlayerDescriptors[i].MeshType);

				// Active network players read WAITING..., other active players show their
				// upper-cased name, and inactive descriptors read CLOSED.
				if(cSettings.PlayerDescriptors[i].bActive) {
                    if (cSettings.PlayerDescriptors[i].CtrlType == BrushCtrl.NETWORK)
                        ScoreLabelList[i].text           = "WAITING...";
                    else
                        ScoreLabelList[i].text           = cSettings.PlayerDescriptors[i].Name.ToUpper();
				} else {
					ScoreLabelList[i].text		= "CLOSED";												
				}
			} else {
				ScoreSpriteList[i].color		= new Color(100.0f/255.0f, 100.0f/255.0f, 100.0f/255.0f, 80.0f/255.0f);
			}
			
			ScoreSpriteList[i].gameObject.SetActive(i < numPlayers);
			ScoreLabelList[i].gameObject.SetActive(i < numPlayers);
			MainScoreSprites[i].gameObject.SetActive(i < numPlayers);
		}
	}

	public void ToogleCameraMode () {
		// One minus the value swaps camera types 0 and 1.
		cGame.pCamera.CameraType					= (cCamera.eCameraType)(1-(int)cGame.pCamera.CameraType);
		LabelCameraType.text					= cGame.pCamera.CameraType.ToString().Substring(5);
	}
}
