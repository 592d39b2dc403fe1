/*
 * Replays tweens each time the object is enabled by rewinding its UITweeners to the start and
 * enabling them. With IncludeChildrens, tweeners on this object and all its descendants, inactive
 * ones included, are replayed.
 */
using UnityEngine;

public class ResetTweenOnEnable : MonoBehaviour {
	public bool IncludeChildrens;
	
	public void OnEnable()
	{
		if (!IncludeChildrens)
		{
			UITweener[] t = GetComponents<UITweener>();
			
			foreach(UITweener tw in t)
			{
                tw.ResetToBeginning();
                tw.enabled = true;
			}
		}
		else
		{
			UITweener[] t = GetComponentsInChildren<UITweener>(true);
			
			foreach(UITweener tw in t)
			{
                tw.ResetToBeginning();
                tw.enabled = true;
			}
		}
	}
}
