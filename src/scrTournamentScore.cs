using UnityEngine;
using System.Collections.Generic;

using System;	//Here because of Arrays class


public class scrTournamentScore : MonoBehaviour 
{
	[HideInInspector]
	public byte[] PlayerIndices;			//Array containing the indices of the players in the order sorted for display.

	public Transform PlayersMainRoot;		//The list of bars that represent the players	
	public UILabel WinnerLabel;

	public GameObject BtnUseAI;
	public GameObject BtnMainMenu_Normal;
	public GameObject BtnMainMenu_Winner;

	public ScreenTransition EntranceTransition;
	public ScreenTransition ExitTransition;

	public Transform CombosRoot;

	[HideInInspector]
	public byte[] ColorPositionInTournament = new byte[9];

	private byte[] ColorPosThisRound;		//Indices (not color) of telams in our score array. Array containing the positions of the teams in the current round
	private byte[] PreviousScore;			//Telams previous score (before updating it)

	private byte NumTeams;					//Number of telams that played the previous round
	private byte WinnerColorIndex = 0;		//Index of the winner color. 0 if there was no winner

	[HideInInspector]
	public static scrTournamentScore Instance;

	#region Initialization

	void Awake()
	{
		Instance = this;
		
		if ( !NetworkManager.IsClient() )
			InitSession();
	}

	/// <summary>
	/// Clears the tournament score information. Should be called once on game initialization.
	/// </summary>
	public void InitSession ()
	{
		if ( ColorPositionInTournament.Length < 9 )
			ColorPositionInTournament = new byte[9];
		
		for ( int i=0; i<ColorPositionInTournament.Length; i++ )
			ColorPositionInTournament[i] = 0;
	}


	/// <summary>Updates the interface according to the tournament score.</summary>
	public void UpdateInterface()
	{
		gameObject.GetComponent<ResetTweenOnEnable>().OnEnable();
		
		// A) Calculate the actual positions of the players
		
		// Save the previous score
		if ( PreviousScore == null )
			PreviousScore = new byte[ColorPositionInTournament.Length];
		for ( int i=0; i<PreviousScore.Length; i++ )
			PreviousScore[i] = ColorPositionInTournament[i];
		
		// Sort the players by color index in order to group teams together
		SortPlayers();
		
		// Update remote players status
		for ( int i=0; i<cGame.Players.Count; i++ )
		{
			cPlayerDescriptor desc = cSettings.PlayerDescriptors[i];
			cGame.Players[i].ReadyToPlay = !desc.HasOwner() || desc.IsAI();
		}
		GetRemotePlayerStatus();
		
		// Arrange the player bars and hide the rest.
		SetupPlayerList();
	
		// Setup the team lanes
		SetupTeamLanes();

		// Hide the winner label
		WinnerLabel.gameObject.SetActive(false);
		
		
		// B) Decide whether to simulate previous round data or show the real data
		
		if ( IsFirstGame() )
		{
			for ( int i=0; i<PlayerIndices.Length; i++ )
			{
				Transform PlayerBar = PlayersMainRoot.GetChild(i);
				Transform PlayerRoot = PlayerBar.FindChild("Toogleable");
				Transform LabelScore = PlayerRoot.FindChild("Lane/LabelScore");
				LabelScore.gameObject.SetActive(false);
			}
		}
		else
		{
			// B.1) Update the score board dimming the winner
			UpdateScore();
		
			// B.2) Play the filling animation upon activation
			PlayFillingAnimation();
	
			// B.3) Play the winner animation when there is one
			if ( WinnerColorIndex != 0 )
				PlayWinnerAnimation();
		}
		
		// Buttons visibility
		BtnMainMenu_Normal.SetActive ( WinnerColorIndex == 0 );
		BtnMainMenu_Winner.SetActive ( ! BtnMainMenu_Normal.activeSelf );
	}

	#endregion

	public void OnEnable ()
	{
		UpdateCombo();
	}

	public void UpdateCombo()
	{
		// Activate only the active combo
		for ( int i=0, n=CombosRoot.childCount; i<n; i++ )
			CombosRoot.GetChild(i).gameObject.SetActive ( i == GameState.Data.CurrentCombo + 1 );
	}

	public bool IOwnAPlayer()
	{
		if(!NetworkManager.IsConnected()) return true;        
		return false;
	}

	private void GetRemotePlayerStatus()
	{
	}


	/// <summary>
	/// Checks whether this is the first game played in the tournament.
	/// Considers it is if all teams are 0 with nobody left.
	/// </summary>
	/// <returns></returns>
	public bool IsFirstGame()
	{
		// Check there is nobody playing
		foreach ( cPlayerDescriptor desc in cSettings.PlayerDescriptors )
			if ( desc.HasOwner() && desc.pPlayer != null && desc.pPlayer.IsPlaying() && cGame.PaintMap.GetColorCoverage(desc.ColorIndex) > 0 )
				return false;

		// Check all telams are 0
		for ( int i=0, n=ColorPositionInTournament.Length; i<n; i++ )
			if ( ColorPositionInTournament[i] > 0 )
				return false;

		return true;
	}

	
	/// <summary>
	/// Sets the ready to play to everything that is not flagged as 'networked' 
	/// </summary>
	public void SetLocalPlayersReadyToPlay()
	{
		bool ReadyToPlay = true;
		for ( int i=0; i<cSettings.PlayerDescriptors.Count; i++ )
		{
			if ( cSettings.PlayerDescriptors[i].IsLocalHuman() && cSettings.PlayerDescriptors[i].pPlayer.ReadyToPlay != ReadyToPlay )
			{
				cSettings.PlayerDescriptors[i].pPlayer.ReadyToPlay = ReadyToPlay;
				SetPlayerChangedReadyToPlay(i);
			}
		}
	}


	/// <summary>Sorts cSettings.PlayerDescriptors into arrays by ColorIndex.</summary>
	private void SortPlayers ()
	{
		int n = cSettings.PlayerDescriptors.Count;
		PlayerIndices = new byte[n];
		
		// Initialize to default order
		for ( int i=0; i<n; i++ )
			PlayerIndices[i] = (byte)i;

		Array.Sort<byte>( PlayerIndices, delegate(byte v1, byte v2) {
			
			byte iColor1 = cSettings.PlayerDescriptors[v1].ColorIndex;
			byte iColor2 = cSettings.PlayerDescriptors[v2].ColorIndex;
			return iColor1 - iColor2;
		});
	}
	
	
	/// <summary>Shows and arranges all the player bars.</summary>
	private void SetupPlayerList()
	{		
		int nPlayer = cSettings.PlayerDescriptors.Count;
		BtnUseAI.SetActive( cSettings.HasNetworkPlayers() );
		
		float BarSpacing = 120;
		float OffsetX = -BarSpacing*(nPlayer/2f) + 0.5f*BarSpacing;
		PlayersMainRoot.localPosition = new Vector3 (OffsetX, PlayersMainRoot.localPosition.y, PlayersMainRoot.localPosition.z);
		
		// Setup player bars
		for ( int i=0; i<nPlayer; i++ )
			SetupPlayer ( i );
		
		// Hide extra bars
		for ( int i=nPlayer; i<8; i++ )
		{
			Transform PlayerBar = PlayersMainRoot.GetChild(i);
			PlayerBar.gameObject.SetActive ( false );
		}
	}

	/// <summary>Setups one player bar (visuals, active state)</summary>
	/// <param name="PlayerIndex">Index of the player within the GUI, <i>not</i> the index in cSettings.PlayerDescriptors[] .</param>
	private void SetupPlayer( int PlayerIndex )
	{
		Transform PlayerBar = PlayersMainRoot.GetChild( PlayerIndex );
		Transform PlayerRoot = PlayerBar.FindChild("Toogleable");

		// 1) Activate & deactivate
		
		PlayerRoot.gameObject.SetActive( true );
		
		// When the player pool is disabled, the coordinates get out of order. 
		// We need to get the real index of the player to be able to read the array rightfully
		PlayerIndex = PlayerIndices[PlayerIndex];
		
		// Enable only the buttons triggered on activation
		UIButtonActivateEx[] BtnList = PlayerBar.GetComponents<UIButtonActivateEx>();
		for ( int i=0, n=BtnList.Length; i<n; i++ )
		{
			BtnList[i].enabled = BtnList[i].Trigger == DelayedAction.ActivationTrigger.OnActivate;
		}
		
		cPlayerDescriptor desc = cSettings.PlayerDescriptors [PlayerIndex];
		Color Color = cPaintMap.GetColorFromIndex ( desc.ColorIndex );
		int PlayerScore = PreviousScore [desc.ColorIndex];
		

		// 2) Leveled avatars

		Transform PlayerIco = PlayerRoot.FindChild("PlayerIco");
		
		Transform PlayerButton = PlayerIco.FindChild("PlayerButton");
		PlayerButton.GetComponent<Collider>().enabled = desc.IsLocalHuman();
		
		Transform WaitingSign = PlayerButton.FindChild("WaitingSign");
		WaitingSign.gameObject.SetActive(false);

		if ( ! desc.pPlayer.ReadyToPlay )
			ShowWaitingSign(PlayerIndex);

		UISprite PlayerSprite = PlayerButton.FindChild("SpritePlayer").GetComponent<UISprite>();
		PlayerSprite.color = Color;
		PlayerSprite.spriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(desc.MeshType);
		PlayerSprite.MakePixelPerfect();

		// 3) Colorize player name
		
		UILabel name = PlayerRoot.FindChild("PlayerName").GetComponentInChildren<UILabel>();
		name.enabled = !desc.IsAI();
		name.color = Color;

		if ( desc.HasOwner() )	// Colorful
		{
			name.text = desc.Name.ToUpper();
			name.GetComponent<TweenAlpha>().enabled = false;
			name.color = Color;
			PlayerSprite.color = Color;
		}
		else	// Gray
		{
			name.text = string.Empty;
			name.GetComponent<TweenAlpha>().enabled = false;
			name.color = new Color (0.5f, 0.5f, 0.5f, 1);		
			PlayerSprite.color = new Color (0, 0, 0, 0.5f);	
		}

		// 4) Move avatars to base position		
		
		PlayerIco.localPosition = new Vector4(0.0f, 60 * PlayerScore);
	
		// 5) Colorize score bar
		
		Color.a = 0.784313750f;	// 200 over 255
		Transform Steps = PlayerRoot.FindChild("Lane/Steps/PathSplash");

		for ( int i=0, n=Steps.childCount; i<n; i++ )
		{
			UISprite splash = Steps.GetChild(i).GetComponent<UISprite>();
			splash.color = Color;
			splash.fillAmount = (i < PlayerScore)? 1 : 0;
			
			TweenSpriteFillAmount FillingTween = splash.GetComponent<TweenSpriteFillAmount>();
			if ( FillingTween )
				FillingTween.enabled = false;
		}

		PlayerRoot.FindChild("Lane/Can/CanShadow").GetComponent<UIWidget>().color = new Color ( Color.r, Color.g, Color.b, 0.627451f );	// 160 over 255
		PlayerRoot.FindChild("Lane/Can/finish").GetComponent<UIWidget>().color = new Color ( Color.r, Color.g, Color.b, 1f );	// 255 over 255
	}
	

	/// <summary>Setups the team lanes to be under the players bars.</summary>
	private void SetupTeamLanes ()
	{
		// A) Deactivate unneeded lanes
		
		NumTeams = 0;

		{
			int n = cSettings.PlayerDescriptors.Count;
			int j;

			for ( int i=0; i<n; i=j )
			{
				NumTeams ++;
	
				int iColor = cSettings.PlayerDescriptors[PlayerIndices[i]].ColorIndex;
				
				for ( j=i+1; j<n; j++ )
				{
					if ( cSettings.PlayerDescriptors[PlayerIndices[j]].ColorIndex != iColor )
						break;
					
					Transform PlayerBar = PlayersMainRoot.GetChild(j);
					Transform PlayerLane = PlayerBar.FindChild("Toogleable/Lane");
					PlayerLane.gameObject.SetActive ( false );
				}
			
				int nDuplicates = (j-i);
				
				Transform FirstBar = PlayersMainRoot.GetChild(i);
				Transform LastBar  = PlayersMainRoot.GetChild(j-1);
				
				Transform Lane = FirstBar.FindChild("Toogleable/Lane");
				Lane.localPosition = new Vector3 ((FirstBar.localPosition.x + LastBar.localPosition.x) * 0.5f - FirstBar.localPosition.x, 0, 0);
			
				Transform Steps = Lane.FindChild("Steps");
				Steps.localScale = new Vector3 ( nDuplicates, 1, 1 );
			}
		}
	}

	
	/// <summary>
	/// Updates the score according to the filled real of each team and the previous position.
	/// </summary>
	private void UpdateScore()
	{
		WinnerColorIndex = 0;
	
		// A) Setup lists
	
		// Active color indices
		List<byte> listActiveColors = new List<byte>();
		foreach ( cPlayerDescriptor desc in cSettings.PlayerDescriptors )
			if ( desc.HasOwner() && desc.pPlayer != null && ! listActiveColors.Contains(desc.ColorIndex) )
				listActiveColors.Add(desc.ColorIndex);
		
		// Sort colors by winning
		listActiveColors.Sort( delegate(byte v1, byte v2) {
			int v1_coverage = cGame.PaintMap.GetColorCoverage(v1);
			int v2_coverage = cGame.PaintMap.GetColorCoverage(v2);
			return v2_coverage - v1_coverage;
		});
	
		// Color indices sorted by positions
		ColorPosThisRound = new byte[ColorPositionInTournament.Length];
		for ( int i=0; i<ColorPosThisRound.Length; i++ )
			ColorPosThisRound[i] = 255;
	
	
		// B) Update score and position

		for ( int i=0; i<listActiveColors.Count; i++ )
		{
			byte ColorIndex = listActiveColors[i];
			ColorPosThisRound[ColorIndex] = (byte)i;
			
			int offset = GetScoreOffsetForPosition ( i );
	
			int OldScore = ColorPositionInTournament [ ColorIndex ];
			int NewScore = OldScore + offset;
			NewScore = Mathf.Clamp ( NewScore, 0, 9 );
			
			ColorPositionInTournament [ ColorIndex ] = (byte)NewScore;
	
			// Set winner if any
			if ( NewScore >= 9 && WinnerColorIndex == 0 )
				WinnerColorIndex = ColorIndex;
		}
	}

 
	/// <summary>
	/// Plays the animation of the previous scale bars filling
	/// </summary>
	private void PlayFillingAnimation ()
	{
		// Start the buttons
		UIButtonActivateEx[] ActivationList = PlayersMainRoot.GetComponents<UIButtonActivateEx>();
		
		UIButtonActivateEx bar = ActivationList [0];
		bar.Delay = 3.0f;
		bar.enabled = true;
		
		UIButtonActivateEx ball = ActivationList [1];
		ball.Delay = bar.Delay + 0.6f * 3;
		ball.enabled = true;
		
		// Setup the real bars
		for ( int i=0; i<PlayerIndices.Length; i++ )
		{
			cPlayerDescriptor desc = cSettings.PlayerDescriptors[PlayerIndices[i]];
			if ( ColorPosThisRound [ desc.ColorIndex ] < 255 )
				SetupPlayerAnimation (i);
		}
	}
	
	
	/// <summary>
	/// Sets up a player's animation to play when filling the bar.
	/// </summary>
	/// <param name="PlayerBar">Player bar index, not the player descriptor index nor the player index.</param>
	private void SetupPlayerAnimation (int PlayerBar)
	{
		Transform PlayerTransform = PlayersMainRoot.GetChild(PlayerBar);
		Transform PlayerRoot = PlayerTransform.FindChild("Toogleable");
		
		int descIndex = PlayerIndices[PlayerBar];
		cPlayerDescriptor desc = cSettings.PlayerDescriptors[descIndex];
		
		// Update score
		byte ColorIndex = desc.ColorIndex;
		int NewPosition = ColorPositionInTournament[ColorIndex];
		int OldPosition = PreviousScore[ColorIndex];
		int ScorePos = ColorPosThisRound[ColorIndex];
	
		float offset = NewPosition - OldPosition;
		
		
		// A) Ball movement
		
		Transform iconRoot = PlayerRoot.FindChild("PlayerIco");
	
		// Setup the tween to from the previous position to the current one
		float DelayPerPosition = 0.6f;
		float BallMoveDuration = DelayPerPosition * Mathf.Max(0, Mathf.Min(3, offset) );
		TweenPosition tween = UITweener.Begin<TweenPosition> ( iconRoot.gameObject, BallMoveDuration );
		tween.from.y = 60 * Mathf.Min(7, OldPosition);
		tween.to.y = 60 * Mathf.Min(7, NewPosition);
		tween.delay = 3.0f;
		tween.method = UITweener.Method.EaseInOut;
		
		// Start the tween
		tween.enabled = true;

		
		// B) Number Animation
		
		Transform ScoreLabel = PlayerRoot.FindChild("Lane/LabelScore");
		TweenScale zoomer = ScoreLabel.GetComponent<TweenScale>();
		zoomer.enabled = true;
		
		// Start zoom depending on the position wrt. the total number of players
		float normalizedPos = Mathf.Clamp01((float)ScorePos / NumTeams);
		normalizedPos = Mathf.Pow ( normalizedPos, 0.5f );
		zoomer.delay = 0.5f + normalizedPos * 2.0f;
		
		// Deactivate it first
		ScoreLabel.localScale = Vector3.zero;
		ScoreLabel.gameObject.SetActive(true);
		
		// Set the Label number value
		UILabel lbl = ScoreLabel.GetChild(0).GetComponent<UILabel>();
		lbl.text = (ScorePos+1).ToString();
		lbl.enabled = true;
		
		// Activate the label via a button to make sure it's always activated
		UIButtonActivateEx LabelEnabler = ScoreLabel.GetComponent<UIButtonActivateEx>();
		LabelEnabler.Delay = zoomer.delay;
		LabelEnabler.enabled = true;
		
		// Trigger a small alpha FX
		TweenAlpha AlphaTrigger = UITweener.Begin<TweenAlpha>(lbl.gameObject, 0.1f);
		AlphaTrigger.delay = zoomer.delay;
		AlphaTrigger.from = 0;
		AlphaTrigger.to = 1;
		
		// C) Foreground tween
		
		// Foreground background
		UISprite foreground = PlayerRoot.FindChild("Foreground").GetComponent<UISprite>();
		
		// Create tween and synchronize with the ball movements
		TweenSpriteFillAmount FGTween = foreground.GetComponent<TweenSpriteFillAmount>();
		FGTween.delay = tween.delay;
		FGTween.duration = tween.duration;
		FGTween.from = foreground.fillAmount;
		FGTween.to = Mathf.Lerp(0.094f, 0.945f, NewPosition / 9.0f);
		
		// Start tween
		FGTween.enabled = true;
		
		
		// D) Score bars animations
	
		// Get step progression
		Transform Steps = PlayerRoot.FindChild("Lane/Steps/PathSplash");
		float StepDuration = tween.duration / ( NewPosition - OldPosition );

		for ( int j=OldPosition; j<NewPosition && j<8; j++ )
		{
			Transform Splash = Steps.GetChild (j);
			
			TweenSpriteFillAmount fader = UITweener.Begin<TweenSpriteFillAmount> ( Splash.gameObject, tween.duration * StepDuration * 0.5f );
			fader.delay = tween.delay + StepDuration * ( j - OldPosition );
			fader.from = 0;
			fader.to = 1;
			fader.enabled = true;
			fader.PlayForward();
		}
	}
	


		
	#region WinnerAnimation


	/// <summary>
	/// Plays the Winner animation when there is a winner amongst the ex-players.
	/// </summary>
	private void PlayWinnerAnimation()
	{
		// A) Show label with proper content and coloring
		
		string Color = cPaintMap.GetNameColorFromIndex(WinnerColorIndex) ;
		WinnerLabel.text = Color + " WON";
		WinnerLabel.color = cPaintMap.GetColorFromIndex(WinnerColorIndex);
		WinnerLabel.gameObject.SetActive(true);
		
		// B) Animation
		
		bool First = true;
	
		// For every ex-player bar
		for ( int i=0; i<PlayerIndices.Length; i++ )
		{
			if ( WinnerColorIndex == cSettings.PlayerDescriptors[PlayerIndices[i]].ColorIndex )
			{
				Transform Bar = PlayersMainRoot.GetChild(i);
				Bar.SendMessage("OnActivate");

				if ( First )
				{
					Transform PlayerRoot = Bar.FindChild("Toogleable");
				    PlayerRoot.GetComponent<AudioSource>().enabled = true;
					
					First = false;
					
					// Place the label there
					WinnerLabel.transform.parent = PlayerRoot;
				}
			}
		}
		
		
		// C) Reset total
		
		// Reset it 
		for ( int i=0; i<9; i++ )
			ColorPositionInTournament[i] = 0;
	}


	#endregion



	#region Helper methods


	/// <summary>
	/// Returns the score offset given the position of the color on the previous round.
	/// </summary>
	/// <returns>The offset to apply to the current score according to the previous position and the number of players.</returns>
	/// <param name="ScorePos">Score position this round</param>
	private int GetScoreOffsetForPosition ( int ScorePos )
	{
		switch ( NumTeams )
		{
		case 2:
			switch ( ScorePos )	// three points for the winner, nothing for the loser
			{
			case 0: return 3;
			default: return 0;
			}
	
		case 3:
			switch ( ScorePos )	// three points for the first, one for the second, zero for the third
			{
			case 0: return 3;
			case 1: return 1;
			default: return 0;
			}
		}
		// Start on 3 for first and decrease one by one, but stop on -1 for the last teams
		
		return Mathf.Max( -1, 3-ScorePos );
	}
	
	
	public void RestartTournament()
	{
		for ( int i=0; i<9; i++ )
			ColorPositionInTournament[i] = 0;
		
		UpdateInterface();
		SetLocalPlayersReadyToPlay();
	}


	public void ShowWaitingSign( int PlayerIndex )
	{
		Color PlayerColor = cGame.Players[PlayerIndex].MyColor;
		//now player index comes indexes , so we need to translate it to local position 
		for ( int i=0; i<PlayerIndices.Length; i++ )
		{
			if( PlayerIndex==PlayerIndices[i] )
			{
				PlayerIndex = i;
				break;
			}
		}
		
		Transform Bar = PlayersMainRoot.GetChild(PlayerIndex);
		Transform WaitingSign = Bar.FindChild("Toogleable/PlayerIco/PlayerButton/WaitingSign");
		
		if ( ! WaitingSign.gameObject.activeSelf )
		{
			WaitingSign.localScale = Vector3.zero;
			WaitingSign.gameObject.SetActive(true);
		}
		
		var sprites = WaitingSign.GetComponentsInChildren<UISprite>();
		foreach ( UISprite sprite in sprites )
		{
			sprite.color = PlayerColor;
		}
		
		TweenScale tween = TweenScale.Begin ( WaitingSign.gameObject, 0.5f, Vector3.one );
		tween.ResetToBeginning();
		tween.method = UITweener.Method.BounceIn;
	}
	
	
	

	public void HideWaitingSign( int PlayerIndex )
	{
		//now player index comes indexes , so we need to translate it to local position 
		for ( int i=0; i<PlayerIndices.Length; i++ )
		{
			if( PlayerIndex==PlayerIndices[i] )
			{
				PlayerIndex = i;
				break;
			}
		}
		
		Transform Bar = PlayersMainRoot.GetChild(PlayerIndex);
		Transform WaitingSign = Bar.FindChild("Toogleable/PlayerIco/PlayerButton/WaitingSign");
		
		if ( !WaitingSign.gameObject.activeSelf )
			return;
		
		
		TweenScale tween = TweenScale.Begin ( WaitingSign.gameObject, 0.2f, Vector3.zero );
		tween.method = UITweener.Method.Linear;	
	}
	
	#endregion



	#region Buttons


	private void BtnUseAI_OnClick ()
	{
		for ( int i=0; i< cSettings.PlayerDescriptors.Count; i++ )
		{
			if( cSettings.PlayerDescriptors[i].CtrlType==BrushCtrl.NETWORK )
			{
				cPlayerDescriptor desc = cSettings.PlayerDescriptors[i];
				desc.CtrlType=BrushCtrl.AI_HARD;
				desc.RecreatePlayer();
			}
		}
	}

	#endregion



	#region External callbacks


	/// <summary>Callback for the cSettings player descriptors when the player joins/unjoins or changes AI</summary>
	public void OnPlayerChangeOwner ( int _PlayerIndex )
	{
		// Locate the bar
		for ( int i=0; i<PlayerIndices.Length; i++ )
		{
			if ( PlayerIndices[i] == _PlayerIndex )
			{
				Transform bar = PlayersMainRoot.GetChild(i);
				Transform player = bar.FindChild("Toogleable");
				
				Transform playerIcon = player.FindChild("PlayerIco");
				UILabel name = player.FindChild("PlayerName").GetComponentInChildren<UILabel>();
				UISprite playerSprite = playerIcon.FindChild("PlayerButton/SpritePlayer").GetComponent<UISprite>();
		
				cPlayerDescriptor desc = cSettings.PlayerDescriptors [_PlayerIndex];
				var Color = cPaintMap.GetColorFromIndex ( desc.ColorIndex );
				int PlayerScore = ColorPositionInTournament [desc.ColorIndex];

				playerIcon.localPosition = new Vector4(0.0f, 60 * PlayerScore);
				
				UISprite foreground = player.FindChild("Foreground").GetComponent<UISprite>();
				foreground.fillAmount = Mathf.Lerp(0.094f, 0.945f, PlayerScore / 9.0f);
				
				if ( desc.HasOwner() ) // Colorful
				{
					desc.pPlayer.ReadyToPlay = false;
					name.text = desc.Name.ToUpper();
					name.GetComponent<TweenAlpha>().enabled = false;
					name.color = Color;
					playerSprite.color = Color;
					UpdateWaitingSign(_PlayerIndex);
				}
				else // Gray
				{
					desc.pPlayer.ReadyToPlay = true;
					name.text = string.Empty;
					name.GetComponent<TweenAlpha>().enabled = false;
					name.color = new Color (0.5f, 0.5f, 0.5f, 1);		
					playerSprite.color = new Color (0, 0, 0, 0.5f);	
					HideWaitingSign(_PlayerIndex);
				}
			}
		}
	}
	
	
	public void CheckForAllPlayersReady()
	{
		bool AtLeastOne = false;
		for ( int i=0; i<cGame.Players.Count; i++ )
		{
			if( cGame.Players[i].Desc.HasOwner() )
			{
				if( !cGame.Players[i].ReadyToPlay )
					return;
				AtLeastOne = true;
			}				
		}
		
		if ( ! AtLeastOne )
			return;
		
		StartBattle();
	}
	
	
	public void StartBattle()
	{	
		bool AllPlayersReady = true;
		for ( int i=0; i<PlayerIndices.Length; i++ )
		{
			if( !cGame.Players[PlayerIndices[i]].ReadyToPlay )
			{
				AllPlayersReady = false;
				Transform Bar = PlayersMainRoot.GetChild(i);
				Transform PlayerIco = Bar.FindChild("Toogleable/PlayerIco");
				TweenScale tween = PlayerIco.GetComponent<TweenScale>();
				tween.ResetToBeginning();
				tween.enabled = true;
			}
		}
		
		if ( AllPlayersReady && !NetworkManager.IsClient() )
		{
			if(NetworkManager.IsServer()) 
				NetworkManager.Instance.StartBattle(0);
			else DoStartBattle();		
		}
	}
	
	public void DoStartBattle()
	{		
		GiveRandomPowerUpsToAIPlayers();
		ExitTransition.Execute();	
	}

	public void DisableBackground()
	{
		cGame.Game.Background.SetActive(false);
	}

	public void UpdateWaitingSign( int PlayerIndex )
	{
		cPlayer pPlayer = cGame.Players[PlayerIndex];
		
		if( !pPlayer.ReadyToPlay )
			ShowWaitingSign(PlayerIndex);
		else HideWaitingSign(PlayerIndex);
	}

	
	public void SetPlayerChangedReadyToPlay( int PlayerIndex )
	{
		UpdateWaitingSign(PlayerIndex);
		
		if ( NetworkManager.IsClient() )
			return;
		
		bool AllPlayersReady = true;
		for ( int i=0; i<cGame.Players.Count; i++ ) if( !cGame.Players[i].ReadyToPlay )
		{
			AllPlayersReady = false;
			break;
		}
			
		if ( AllPlayersReady )
		{
			StartBattle();
		}
	}
	
	public void SetupPlayerPowerUpSlotsScreen()
	{	
		// UIButton sending message from player root transform
		Transform PlayerRoot = UIButton.current.transform.parent.parent;
		int iPlayer = Tools.IndexOfChild( PlayerRoot );
		cPlayer pPlayer = cGame.Players [ iPlayer ];
		
		// Don't allow null power up slots. At least 1 empty slot size 0
		if ( pPlayer.PowerUpSlots == null )
			pPlayer.PowerUpSlots = new int[0];
		
		Debug.Log("Implementar mostrar los PowerUps que se tengan en el combo");
	}
	
	
	/// <summary> Powers up all Computer-controlled players </summary>
	private void GiveRandomPowerUpsToAIPlayers()
	{
		if ( NetworkManager.IsClient() )
			return;

		int numPlayers = cGame.Players.Count;

		// A) Get max power up count across the humans
		
		// The humans' slots were emptied at game over; they get their equipped combo again when the battle starts.
		int MaxPowerUps = GameState.Data.CurrentCombo > -1 ? cSettings.Combos[GameState.Data.CurrentCombo].Length : 0;
		for ( int i=0; i<numPlayers; i++ )
			if ( cGame.Players[i].IsHuman() && cGame.Players[i].Desc.bActive && cGame.Players[i].PowerUpSlots != null )
				MaxPowerUps = Mathf.Max(MaxPowerUps, cGame.Players[i].PowerUpSlots.Length);
		
		MaxPowerUps = Mathf.Min( MaxPowerUps, 2 );


		// B) Give them to the ai players
		
		for ( int i=0; i<numPlayers; i++ )
		{
			if ( cGame.Players[i].Desc.IsAI() && cGame.Players[i].Desc.bActive )
			{
				cPlayer player = cGame.Players[i];

				player.PowerUpSlots = new int[MaxPowerUps];
				for ( int j=0; j<MaxPowerUps; j++ )
					player.PowerUpSlots[j] = GetRandomPowerUp(false);	// We need a power up that the server has unlocked to use with them
			}
		}
	}
	
	
	private int GetRandomPowerUp(bool UseOnlyAvailablePowerUps)
	{
		int count = cGame.Game.Pool_PowerUps._prefabPools.Count;
		if ( ! UseOnlyAvailablePowerUps )
			return UnityEngine.Random.Range ( 0, count );
		
		// Get a list of the power ups that are available in the server
		List<int> List = new List<int>(count);
		for (int i=0, n=count; i<n; i++ )
		{
			cPowerUp powerup = cGame.Game.Pool_PowerUps._prefabPools[i].prefab.GetComponent<cPowerUp>();
		
			// No pack? then it should exist, packless ones come from arena prefabs. Neither locked? It should be available
			if ( ! powerup.OwnerPack || ! powerup.OwnerPack.IsLocked )
				List.Add(i);
		}
		return List [ UnityEngine.Random.Range ( 0, List.Count ) ];
	}
	
	#endregion
}
