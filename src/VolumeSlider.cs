/*
 * Binds a UISlider to VolumeController.GlobalVolume: the saved volume, capped at 1, sets the
 * slider's starting position, and each change is written back.
 */
using UnityEngine;

#pragma warning disable 414

public class VolumeSlider : MonoBehaviour
{
	private UISlider SliderVolume;

	void Start()
	{	
		SliderVolume = GetComponent<UISlider>();
		SliderVolume.value = Mathf.Min (VolumeController.GlobalVolume, 1.0f);
		EventDelegate.Add(SliderVolume.onChange, OnSliderChange);
	}
		
	// Callback for slider changes
	private void OnSliderChange()
	{
		VolumeController.GlobalVolume = UIProgressBar.current.value;
	}
}
