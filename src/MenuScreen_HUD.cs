/*
 * Drives the in-game heads-up display. Initialize fills the header, starts the game type, builds
 * one colour bar per player with its power-up slots, and decides whether the single human power-up
 * slot is shown. Each frame, Update resizes the colour bars from paint coverage, refreshes the
 * human's score, and drives the level progress bar and its countdown clock sound. When the human
 * scores, the score-type label either restarts its scale tween or runs a coroutine that slides it
 * in, holds it and slides it out. The static HUD field points at the instance that woke last, so
 * other code can reach SetupPowerUpSlotsAnim, ShowPowerUpMessage and ShowImpactEffect.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using I2.Loc;

public class MenuScreen_HUD : MonoBehaviour 
{
	public UILabel			Object_LevelName;
	public UILabel			Object_GameTypeName;
	public UILabel			Object_Score;
	public UILabel			Label_NewScore;
	public Transform		Object_ColorBarsTable;
	public UISprite			Object_ColorPctRegion;
	public UISlider			Object_LevelProgressBar;
	public GameObject		Object_PowerUpPickedMessage;
	public UISprite			PowerUp_Image;
	public UISprite			PowerUp_ProgressCircle;
	public UISprite			PowerUp_HumanSlot;
    /// <summary>
    /// Filled by Initialize_ColorBars in player order, so entry a is the bar of cGame.Players[a].
    /// Update_ColorBars relies on that match when it reads coverage by the same index.
    /// </summary>
    public System.Collections.Generic.List<UIWidget>		ColorBars = new System.Collections.Generic.List<UIWidget>();
	/// <summary>
	/// True only when exactly one local human exists and that human has a non-empty power-up slot
	/// array; set in Initialize.
	/// </summary>
	private bool			ShowHumanSlot;

	/// <summary>
	/// Index of the human player whose score is shown; it stays -1 until UpdateScore finds one.
	/// </summary>
	int			HumanPlayerIndex = -1;
	/// <summary>
	/// Starts high, so the first real score differs from it and rewrites the label; being lower,
	/// that score plays no animation.
	/// </summary>
	int			LastHumanScore = 100000;
	ScoreType	LastHumanScoreType;
	/// <summary>
	/// Time.time of the latest scoring event; ShowNewScoreType keeps the label in view until one
	/// second after it.
	/// </summary>
	float		TimeOfLastScoreTypeChange;


	/// <summary>
	/// Set in Awake; if several HUDs exist, the one that woke last is referenced.
	/// </summary>
	public			static		MenuScreen_HUD		HUD;

	public void Awake () {
		HUD				= this;
	}

	#region INITIALIZATION
	public void						Initialize			() {
		// Adapt header
		string		LocKey		= cSettings.LevelName.ToUpper();
		Object_LevelName.text	= LocKey;
		Localize	loc			= Object_LevelName.GetComponent<Localize>();
		
		loc.Term				= LocKey;
		loc.OnLocalize(false);

		// Battle sessions hide the game type name; the score is made visible in both branches.
		if(cSettings.SessionType != eSessionType.BATTLE) {
			// Underscores become spaces, so an enum name such as A_B yields the text and term "A
			// B".
			LocKey		= cSettings.GameType.ToString().Replace('_', ' ');
			Object_GameTypeName.text = LocKey;
			loc			= Object_GameTypeName.GetComponent<Localize>();
			
			loc.Term	= LocKey;
			loc.OnLocalize(false);
			Object_GameTypeName.gameObject.SetActive(true);
			Object_Score.gameObject.SetActive(true);
		}
		else {
			Object_GameTypeName.gameObject.SetActive(false);
			Object_Score.gameObject.SetActive(true);
		}

		Object_PowerUpPickedMessage.SetActive(false);

        // Start game
        cGame.GameType.StartPlaying();

		// Color bars
		Initialize_ColorBars();

		GetComponent<UIPanel>().alpha = 1f;

		// Compute if we want to show the human slot
		int		NumLocalHumans			= 0;
		ShowHumanSlot					= false;
		// The slot is wanted when any local human has at least one power-up slot entry.
		for (int a = 0, Max=cGame.Players.Count; a < Max; ++a) {
			if(cGame.Players[a].Desc.IsLocalHuman()) {
				++NumLocalHumans;
				if(cGame.Players[a].PowerUpSlots != null && cGame.Players[a].PowerUpSlots.Length > 0)
					ShowHumanSlot	= true;
			}
		}
		// Two or more local humans hide the slot even when each has power-ups.
		if(NumLocalHumans > 1)
			ShowHumanSlot = false;

		// Toggles the slot's parent object rather than the sprite itself.
		PowerUp_HumanSlot.transform.parent.gameObject.SetActive(ShowHumanSlot);
	}

	/// <summary>
	/// True when the human slot is hidden. SetupPowerUpSlotsAnim negates it to decide whether to
	/// play the slot effect.
	/// </summary>
	public bool						CanShowSpawningPowerUp	() {
		return !ShowHumanSlot;
	}

	/// <summary>
	/// Walks the children of the bars table: children past the player count are hidden, and the
	/// rest get the player's colour, mesh sprite and power-up slots. With 3 players and 8 children,
	/// children 3 to 7 are deactivated and ColorBars ends with 3 entries.
	/// </summary>
	void							Initialize_ColorBars	() {
		int				NumPlayers			= cGame.Players.Count;
		ColorBars.Clear();
		for (int a = 0, Max = Object_ColorBarsTable.childCount; a < Max; a++) {
			Transform mColorBar		= Object_ColorBarsTable.GetChild(a);
			if(a >= NumPlayers) {
				mColorBar.gameObject.SetActive(false);
				continue;
			}

			mColorBar.gameObject.SetActive(true);
			// Adjust color to paint map index
			UIWidget				uiWidget		= mColorBar.FindChild("ColorBar").GetComponent<UIWidget>();
			uiWidget.color					= cGame.Players[a].MyColor;
			uiWidget.alpha					= 0.85f;
			ColorBars.Add(uiWidget);

			UISprite				playerSprite	= mColorBar.FindChild("Player").GetComponent<UISprite>();
			playerSprite.color				= cGame.Players[a].MyColor;
			// Looks up the mesh type in cSettings.PlayerDescriptors by the same index, so
			// descriptors and cGame.Players must be in the same order.
			playerSprite.spriteName			= cPlayerDescriptor.GetSpriteNameOfMeshType(cSettings.PlayerDescriptors[a].MeshType);

			// Initialize powers slots
			Initialize_PowerUps		(mColorBar.FindChild("Powers"),  cGame.Players[a]);
		}
	}

	// Fill powerups
	void							Initialize_PowerUps		(Transform PowerUpRoot, cPlayer Player) {
		// The length of the player's slot array sets how many HUD slots can appear; later children
		// are hidden.
		int			NumPowerUpSlots				= Player.PowerUpSlots.Length;
		// Resets the row to x = 30, the same position SetupPowerUpSlotsAnim produces when the
		// first filled slot is index 0.
		PowerUpRoot.localPosition				= new Vector3(30f, 0, 0);
		for (int a = 0, Max = PowerUpRoot.childCount; a < Max; a++) {
			GameObject mPowerUpSlot = PowerUpRoot.GetChild(a).gameObject;
			if(a >= NumPowerUpSlots) {
				mPowerUpSlot.SetActive(false);
				continue;
			}
			
			int powerUpIndex		= Player.PowerUpSlots[a];		// Index of the power up
			// Negative values mean an empty slot, and values past the pool's prefab list have no
			// prefab to show; both cases hide the HUD slot.
			if(powerUpIndex < 0 || powerUpIndex >= cGame.Game.Pool_PowerUps._prefabPools.Count) {
				mPowerUpSlot.SetActive(false);
				continue;
			}

			mPowerUpSlot.SetActive(true);
			cPowerUp mPowerUpType	= cGame.Game.Pool_PowerUps._prefabPools[powerUpIndex].prefab.GetComponent<cPowerUp>();
			UISprite mPowerUpSprite	= mPowerUpSlot.GetComponent<UISprite>();
			// The sprite is found by the prefab's name. Alpha then fades by slot position: 1 for
			// slot 0, about 0.67 for slot 1, 0.33 for slot 2 and 0 from slot 3 on. Slot 0 of a
			// local human also sets the human slot's sprite.
			mPowerUpSprite.spriteName	= mPowerUpType.name;
			
			// Decrease the alpha of not filled slots
			mPowerUpSprite.alpha		= 1f - Mathf.Clamp01(a / 3f);

			// If it is the first slot and there is any power then show it in the human slot
			if(a == 0 && Player.Desc.IsLocalHuman() && Player.PowerUpSlots[0] >= 0)
				PowerUp_HumanSlot.spriteName	= mPowerUpType.name;
		}
	}

	/// <summary>
	/// Setups the power up slots animation.
	/// </summary>
	public void SetupPowerUpSlotsAnim(cPlayer Player) {
		// The player's bar is found by PlayerIndex, which matches the child order
		// Initialize_ColorBars used.
		Transform		mPowerUpBar		= Object_ColorBarsTable.GetChild( (int)Player.PlayerIndex);
		Transform		mPowerUpRoot	= mPowerUpBar.FindChild("Powers");


		// First empty slot
		int firstEmptySlot = -1;
		// firstEmptySlot ends as the index of the first slot whose value is >= 0, or -1 when every
		// entry is negative or the array is empty.
		for(int a=0,Max=Player.PowerUpSlots.Length;a<Max;a++) {
			if(Player.PowerUpSlots[a] >= 0) {
				firstEmptySlot = a;
				break;
			}
		}

		// Iterate HUD slots
		int numSlots			= mPowerUpRoot.childCount;
		// A HUD slot stays visible only if it is at or after firstEmptySlot, exists in the
		// player's array, holds a non-negative value, and lies at most 3 past firstEmptySlot. With
		// firstEmptySlot = 2, only slots 2 to 5 can show.
		for(int a=0;a<numSlots; ++a) {
			GameObject mPowerUpSlot		= mPowerUpRoot.GetChild(a).gameObject;

			// Slots after the first empty, must be hidden
			if(a < firstEmptySlot || firstEmptySlot < 0 || Player.PowerUpSlots.Length <= a || Player.PowerUpSlots[a] < 0 || a - firstEmptySlot > 3) {
				mPowerUpSlot.SetActive(false);
				continue;
			}

			mPowerUpSlot.SetActive(true);
			// Change alpha
			float alpha		= 1f - Mathf.Clamp01( (a - firstEmptySlot) / 3f);
			// Fades over half a second by offset from firstEmptySlot: 1, 0.67, 0.33 and 0 for
			// offsets 0 to 3.
			TweenAlpha.Begin(mPowerUpSlot, 0.5f, alpha);
		}

		// There is an empty slot, so must be adapted and move to beginning
		if(firstEmptySlot >= 0 && cGame.Game.NumHumanLocalPlayers == 1) {
			// The human slot shows only when a filled slot was found and exactly one local human
			// is playing.
			PowerUp_HumanSlot.transform.parent.gameObject.SetActive(true);
			// Shifts the row left 30 units per leading slot, so the first filled slot lands where
			// slot 0 started. For example, firstEmptySlot = 2 gives x = -30.
			Vector3 mFinalPosition	= new Vector3(-firstEmptySlot * 30f + 30f, 0, 0);
			TweenPosition.Begin(mPowerUpRoot.gameObject, 0.5f, mFinalPosition);
		}
		else {
		PowerUp_HumanSlot.transform.parent.gameObject.SetActive(false);
		}

		// The negated check equals ShowHumanSlot, so the pop effect plays only for a local human
		// while the human slot is enabled by Initialize.
		if(!CanShowSpawningPowerUp() && Player.Desc.IsLocalHuman())
			StartCoroutine(PowerUpSlotEffect(Player, firstEmptySlot));
	}

	/// <summary>
	/// Over 0.3 seconds, grows the slot's grandparent from scale 1.2 to 2.0 while fading the human
	/// slot sprite out. It then resets scale to 1.2 and alpha to 1 and swaps in the sprite of the
	/// power-up at FirstEmptySlot. Time is added after each yield, so the first frame draws t = 0;
	/// at 0.15 s the scale is 1.6 and the alpha 0.5.
	/// </summary>
	System.Collections.IEnumerator	PowerUpSlotEffect	(cPlayer Player, int FirstEmptySlot) {
		if(FirstEmptySlot < 0)
			yield break;

		// The entry at FirstEmptySlot is non-negative because of the way SetupPowerUpSlotsAnim
		// picks it.
		int			PowerIndex		= Player.PowerUpSlots[FirstEmptySlot];
		cPowerUp	PowerUp			= cGame.Game.Pool_PowerUps._prefabPools[PowerIndex].prefab.GetComponent<cPowerUp>();
		Transform	mTrans			= PowerUp_HumanSlot.transform.parent.parent;
		
		float		ElapsedTime		= 0;
		float		EffectLength	= 0.3f;
		
		while(ElapsedTime < EffectLength) {
			// Animate scale
			float			t			= ElapsedTime / EffectLength;
			float			scale		= Mathf.Lerp(1.2f, 2.0f, t);
			mTrans.localScale			= new Vector3(scale,scale,1);
			
			// Animate alpha
			PowerUp_HumanSlot.alpha		= 1-t;
			
			yield return null;
			
			ElapsedTime					+= Time.deltaTime;
		}
		
		// Restore default values
		mTrans.localScale				= new Vector3(1.2f, 1.2f, 1);
		PowerUp_HumanSlot.alpha			= 1.0f;
		PowerUp_HumanSlot.spriteName	= PowerUp.name;
	}

	public void						SpawnNextPowerUpSlot	() {
		// Does nothing until UpdateScore has found a human player.
		if(HumanPlayerIndex >= 0)
			cGame.Players[HumanPlayerIndex].SpawnNextPowerUpSlot();
	}
	#endregion

	#region UPDATE
	void Update () 
	{
		Update_ColorBars();
		UpdateScore();
		UpdateProgress();
	}


	#region COLOR BARS
    void                                    Update_ColorBars () {
        // Each bar is a fixed 53 units plus 30% of the screen width scaled by its player's
        // coverage. At 1000 pixels wide and a coverage of 0.5, the width is (int)(150 + 53) = 203.
        float                   FullCoverWidth      = 0.3f * Screen.width;
        float                   ExtraWidthPerBar    = 53;
        for (int a = 0, Max = ColorBars.Count; a < Max; ++a) {
            UIWidget            colorBar            = ColorBars[a];
            float               PaintMapSquaresPct  = cGame.PaintMap.GetColorCoveragePct(cGame.Players[a].ColorIndex);
            colorBar.width                          = (int)(FullCoverWidth * PaintMapSquaresPct + ExtraWidthPerBar);
        }
    }
	#endregion

	void UpdateScore () {
		// The human index is resolved lazily and retried every frame until a human is found.
		if(HumanPlayerIndex < 0) HumanPlayerIndex = cPaintMap.GetIndexOfHuman(0);
		if(HumanPlayerIndex < 0) return;	// computers only: no score to show

		int             CurrentScore    = cGame.Players[HumanPlayerIndex].Score;
	    // The text changes on any score change, but the animation runs only when the score rises.
	    if (LastHumanScore != CurrentScore) {
		    Object_Score.text           = CurrentScore.ToString();
	        if (CurrentScore > LastHumanScore)
	            UpdateScoreAnim();
	        LastHumanScore              = CurrentScore;
	    }
	}
	/// <summary>
	/// Fills the score-type label with text and a localization term for the player's last score
	/// type, then stamps the time. If the label is already showing, its scale tween restarts;
	/// otherwise ShowNewScoreType slides it in. Score types without a case keep the previous text.
	/// </summary>
	void UpdateScoreAnim () {
		LastHumanScoreType			= cGame.Players[HumanPlayerIndex].LastScoreType;
		Localize			loc				= Label_NewScore.GetComponent<Localize>();
		switch(LastHumanScoreType) {
		case ScoreType.HIT_SMALLER_PLAYER:		
			// [ff3f3f] and [-] are NGUI colour markup around the points value.
			Label_NewScore.text		= "HIT SMALLER PLAYER" + " [ff3f3f]+" + cPlayer.ScoreValue_HitSmallerPlayer + "[-]";	
			loc.SetTerm("SCORE_HIT SMALLER PLAYER");
			break;
		case ScoreType.HIT_PLAYER_WITH_POWERUP:	
			Label_NewScore.text		= "HIT PLAYER WITH POWERUP" + " [ff3f3f]+" + cPlayer.ScoreValue_HitPlayerWithPowerUp + "[-]";	
			loc.SetTerm("SCORE_PLAYER WITH POWERUP");
			break;
		case ScoreType.POWERUP_PICKED:			
			Label_NewScore.text		= "POWERUP PICKED" + " [ff3f3f]+" + cPlayer.ScoreValue_PickedPowerUp + "[-]";				
			loc.SetTerm("SCORE_POWERUP PICKED");
			break;
		case ScoreType.POWERUP_COMBO:			
			Label_NewScore.text		= "POWERUP COMBO" + " [ff3f3f]+" + cPlayer.ScoreValue_PowerUpCombo + "[-]";					
			loc.SetTerm("SCORE_POWERUP COMBO");
			break;
		case ScoreType.CHECKPOINT:				
			Label_NewScore.text		= "CHECKPOINT";																
			loc.SetTerm("SCORE_CHECKPOINT");
			break;
		}
		TimeOfLastScoreTypeChange	= Time.time;


		// ELIMINATED still refreshes the timestamp but plays no animation.
		if(LastHumanScoreType == ScoreType.ELIMINATED)
			return;

		// An enabled label means ShowNewScoreType is still holding it, and the refreshed timestamp
		// lengthens that hold.
		if(Label_NewScore.enabled) {
			TweenScale			Tween		= Label_NewScore.GetComponent<TweenScale>();
			Tween.enabled					= true;
			Tween.ResetToBeginning();
			Tween.PlayForward();
		}
		else {
			StartCoroutine( ShowNewScoreType() );
		}
	}

	/// <summary>
	/// Replaces the first {KEY} placeholder in the current translation with a coloured points
	/// value. For example, "...{COMBO}" becomes "... [ff3f3f]+N[-]" with N from
	/// ScoreValue_PowerUpCombo. A {CHECKPOINT} placeholder is simply removed; unknown keys, or a
	/// score of 0 or less, leave the text as it is.
	/// </summary>
	public void OnModifyLocalizationScoreType ()  {
		if(string.IsNullOrEmpty(Localize.MainTranslation))
			return;

		// Compute the kind of point to remove
		int		IndexOpen		= Localize.MainTranslation.IndexOf('{');
		int		IndexClose		= Localize.MainTranslation.IndexOf('}');
		if(IndexOpen < 0 || IndexClose < 0)			// There are no points to replace
			return;

		// Takes the text strictly between the first '{' and the first '}'.
		string					TranslationKey		= Localize.MainTranslation.Substring(IndexOpen+1, IndexClose - IndexOpen - 1);
		int						Score				= 0;
		switch(TranslationKey) {
		case "HIT SMALLER":			Score		= cPlayer.ScoreValue_HitSmallerPlayer;		break;
		case "PLAYER WITH POWERUP":	Score		= cPlayer.ScoreValue_HitPlayerWithPowerUp;	break;
		case "POWERUP PICKED":		Score		= cPlayer.ScoreValue_PickedPowerUp;			break;
		case "COMBO":				Score		= cPlayer.ScoreValue_PowerUpCombo;			break;
		}

		// Remove key and start translating
		if(TranslationKey == "CHECKPOINT")
			Localize.MainTranslation			= Localize.MainTranslation.Replace("{CHECKPOINT}",		"");
		else if(Score > 0)
			Localize.MainTranslation			= Localize.MainTranslation.Replace("{" + TranslationKey + "}",	" [ff3f3f]+" + Score + "[-]");
	}

	/// <summary>
	/// Slides the label down from y 70 to -21 in 0.1 s and holds it until one second has passed
	/// since the latest score change. It then slides the label right to x 500 in 0.2 s, hides it
	/// and pulses the main score with its scale tween.
	/// </summary>
	IEnumerator ShowNewScoreType()
	{
		// Move the score type text down into place
		Label_NewScore.enabled = true;

		Transform			loc				= Label_NewScore.transform;
		Vector3				vFrom			= new Vector3(-130, 70, 0);
		Vector3				vTo				= new Vector3(vFrom.x, -21, vFrom.z);
		yield return			StartCoroutine(MoveFromTo(vFrom, vTo, 0.1f, loc));

		// TimeOfLastScoreTypeChange can advance during this wait, which extends the hold.
		while(Time.time - TimeOfLastScoreTypeChange < 1)
			yield return null;

		// Move out to the right
		vFrom						= loc.localPosition;
		vTo							= new Vector3(500f, vFrom.y, vFrom.z);
		yield return			StartCoroutine(MoveFromTo(vFrom, vTo, 0.2f, loc));

        // Turn off
		Label_NewScore.enabled = false;

		// Animate the number of points
		TweenScale Tween		= Object_Score.GetComponent<TweenScale>();
		Tween.enabled			= true;
		Tween.ResetToBeginning();
		Tween.PlayForward();
	}

	/// <summary>
	/// Lerps by elapsed time clamped to 1, so the last pass places the transform exactly at vTo
	/// before the loop ends.
	/// </summary>
	IEnumerator MoveFromTo (Vector3 vFrom, Vector3 vTo, float Length, Transform loc) {
		float		InitialTime				= Time.time;
		while(true) {
			float		t						= Mathf.Clamp01( (Time.time - InitialTime) / Length);
			loc.localPosition					= Vector3.Lerp(vFrom, vTo, t);

			if(t>=1)	break;
			yield return null;
		}
	}

	void UpdateProgress () {
		// Progress is CurrentTime over TotalTime, clamped to the range 0 to 1.
		float			PctLevelProgress		= Mathf.Clamp01(cGame.GameType.CurrentTime / cGame.GameType.TotalTime);
		Object_LevelProgressBar.value			= PctLevelProgress;

		
		// Animate clock sound
		float			Seconds					= cGame.GameType.GetTimeLefting();
		// Clock pitch rises as time runs out: 0.5 with 7 or more seconds left, 1.0 at 3.5 seconds
		// and 1.5 at 0.
		float			PctClockFase			= Mathf.Clamp01(Seconds / 7f);
		Object_LevelProgressBar.GetComponent<AudioSource>().pitch		= Mathf.Lerp(1.5f, 0.5f, PctClockFase);

		
		// Animate volume
		float			Volume					= 0;
		// Volume is 0 from 10 seconds up, 0.5 at 7.5, 1 from 5 seconds down, and 0 once no time is
		// left.
		if(Seconds > 0)		Volume				= 1 - Mathf.Clamp01( (Seconds-5) / 5);
		Object_LevelProgressBar.GetComponent<AudioSource>().volume	= Volume;

		// The audio source is enabled only while the volume is above zero, and it is switched only
		// when its state has to change.
		if(Volume > 0 && ! Object_LevelProgressBar.GetComponent<AudioSource>().enabled)			Object_LevelProgressBar.GetComponent<AudioSource>().enabled				= true;
		if(Volume <= 0 && Object_LevelProgressBar.GetComponent<AudioSource>().enabled)			Object_LevelProgressBar.GetComponent<AudioSource>().enabled				= false;
	}
	#endregion

	/// <summary>
	/// Localizes the term PowerUpName + " POWERUP" and tints the first UISprite found under the
	/// message. Within this class, only Initialize deactivates the message again.
	/// </summary>
	public void				ShowPowerUpMessage	(string PowerUpName, Color Color) {
		Object_PowerUpPickedMessage.SetActive(true);
		Localize			locPowerUpName		= Object_PowerUpPickedMessage.GetComponentInChildren<Localize>();
		locPowerUpName.Term						= PowerUpName + " POWERUP";
		locPowerUpName.OnLocalize(false);

		// PowerUp message color
		UISprite			PowerUpColor		= Object_PowerUpPickedMessage.GetComponentInChildren<UISprite>();
		PowerUpColor.color						= Color;
	}

	public void				ShowImpactEffect	(Vector3 vPos) {
		// The effect is spawned from the misc pool by prefab name and gets one of six captions;
		// Random.Range with ints excludes 6.
		int				PrefabIndex			= cGame.Game.Pool_Misc.FindPrefabIndex("Impact_Effect");
		Transform		mEffect				= cGame.Game.Pool_Misc.Spawn(PrefabIndex, vPos, Quaternion.identity);

		switch(Random.Range(0,6)) {
		case 0:	mEffect.GetComponentInChildren<UILabel>().text = "BAM!";		break;
		case 1: mEffect.GetComponentInChildren<UILabel>().text = "BANG!";		break;
		case 2: mEffect.GetComponentInChildren<UILabel>().text = "POW!";		break;
		case 3: mEffect.GetComponentInChildren<UILabel>().text = "POOF!";		break;
		case 4: mEffect.GetComponentInChildren<UILabel>().text = "ZAP!";		break;
		case 5: mEffect.GetComponentInChildren<UILabel>().text = "SPLAT!";		break;
		}
		mEffect.GetComponent<Animation>().Play();
	}
}
