/*
 * Shows one of three game modes in a horizontally sliding strip and writes the chosen mode into
 * cSettings.GameType. ChangeModality sets the target index, greys the left arrow at index 0 and
 * the right arrow at index 2, and activates only the matching mode object. It can also jump the
 * strip straight to place. Update then slides ModalityRoot each frame toward x = -TargetModality
 * times DistBetweenModalities.
 */
using UnityEngine;

public class ModalitiesList : MonoBehaviour {
    public int TargetModality;
    private int ModalityValueInArray;

    public GameObject ModalityRoot;
    public GameObject[] ModalitiesGO;

    public UISprite LeftButton;
    public UISprite RightButton;

    private float DistBetweenModalities = 600;

    public void Start() {
    	// Start runs after the first OnEnable, so this scene setting is written after the initial
    	// mode has been applied.
    	cSettings.Scene = eSceneName.US_Notebook;
	}

    public void OnEnable()
    {
        ChangeModality(TargetModality, true);
    }

    public void ChangeModality(int NewModality, bool InstantChange = false)
    {
        TargetModality = NewModality;

        LeftButton.color = NewModality == 0 ? new Color(0.3f, 0.3f, 0.3f, 0.5f) : Color.white;
        RightButton.color = NewModality == 2 ? new Color(0.3f, 0.3f, 0.3f, 0.5f) : Color.white;

		// An index outside 0 to 2 leaves GameType and the mode objects unchanged, though the
		// target and the arrow colours are still updated.
		switch (TargetModality) {
            case(0):
				cSettings.GameType = eGameModality.MORE_COVER_IN_TIME;
                ModalitiesGO[0].SetActive(true);
                ModalitiesGO[1].SetActive(false);
                ModalitiesGO[2].SetActive(false);
                break;
            case 1:
				cSettings.GameType = eGameModality.FIRST_COVER_PERCENT;
                ModalitiesGO[0].SetActive(false);
                ModalitiesGO[1].SetActive(true);
                ModalitiesGO[2].SetActive(false);
                break;
            case 2:
				cSettings.GameType = eGameModality.INK_SURVIVAL;
                ModalitiesGO[0].SetActive(false);
                ModalitiesGO[1].SetActive(false);
                ModalitiesGO[2].SetActive(true);
                break;
        }

        if (InstantChange)
        {
            // Example: index 2 places the strip at x -1200 at once, with y fixed at 27.
            ModalityRoot.transform.localPosition = new Vector3(-TargetModality * DistBetweenModalities, 27, 0);
        }

        UpdateColors();
    }

    public void Update()
    {
        float TargetPos = -TargetModality * DistBetweenModalities;
        float Dist = Mathf.Abs(TargetPos - ModalityRoot.transform.localPosition.x);

        // Within 0.01 units of the target, the strip is left where it is.
        if (Dist > 0.01)
        {
            float Speed = 2000;
            // Moves at most 2000 units per second. Capping vel at Dist keeps the Lerp factor at or
            // below 1, so the strip stops exactly on the target. Example: at 60 fps a step is
            // about 33 units, so the 600-unit gap between modes takes about 18 frames.
            float vel = Speed * Time.deltaTime;
            vel = Mathf.Min(vel, Dist);
            float NewPos = Mathf.Lerp(ModalityRoot.transform.localPosition.x, TargetPos, vel / Dist);

            ModalityRoot.transform.localPosition = new Vector3(NewPos, 27, 0);
        }

        UpdateColors();
    }

    private void UpdateColors()
    {
    }

}
