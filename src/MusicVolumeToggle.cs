/*
 * Button that flips the saved music setting on click and redraws its child UISprite: white "Music"
 * when enabled, grey "MusicDisabled" when muted, then resized pixel-perfect.
 */
using UnityEngine;

#pragma warning disable 414

// Puts a mute button in the rig.
public class MusicVolumeToggle : MonoBehaviour
{
    private UISprite Sprite;
	
	void Start()
	{
		UpdateState();	
	}
	
	void OnClick()
	{
		VolumeController.MusicEnabled = !VolumeController.MusicEnabled;
		UpdateState();
	}
	
	void UpdateState()
	{
		// The sprite is looked up once, on the first update.
		if (Sprite == null)
		{
			Sprite = GetComponentInChildren<UISprite>();	
		}
		
		if (VolumeController.MusicEnabled)
		{
			Sprite.spriteName = "Music";
			Sprite.color = new Color(1, 1, 1, 1);
		}
		else
		{
			Sprite.spriteName = "MusicDisabled";
			Sprite.color = new Color(0.4f, 0.4f, 0.4f, 1);
		}

		Sprite.MakePixelPerfect();
	}
}
