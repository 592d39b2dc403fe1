/*
 * Arrow button for ModalitiesList. On enable it syncs the list to the current cSettings.GameType,
 * and each click moves the selection by Step, clamped to 0 to 2.
 */
using UnityEngine;

public class ModalitiesListScroll : MonoBehaviour {

    public int Step;
    public ModalitiesList List;

    public void OnEnable()
    {
		switch (cSettings.GameType) {
            case(eGameModality.MORE_COVER_IN_TIME):
				List.TargetModality = 0;
				break;
			case(eGameModality.FIRST_COVER_PERCENT):
				List.TargetModality = 1;
				break;
			case(eGameModality.INK_SURVIVAL):
				List.TargetModality = 2;
				break;
		}
        List.ChangeModality(List.TargetModality, true);
    }

    public void OnClick()
    {
        // Example: with Step -1 at index 0 the clamp keeps the index at 0, so clicks past either
        // end change nothing visible.
        List.ChangeModality(Mathf.Clamp(List.TargetModality + Step, 0, 2));
    }


}
