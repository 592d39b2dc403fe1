/*
 * Gives each local human player an on-screen touch region that steers with a smoothed drag
 * direction and shows that player's next power-up. InitRectangle picks the region from the number
 * of local humans and the BrushCtrl value. Update runs only on touch devices with more than one
 * local human. It claims a touch that begins in the region, follows that touch with the thumb and
 * line, and eases vDir toward the direction of movement. GetDirection turns vDir into a
 * ground-plane vector, and ThrowPowerUp asks the matching player to spawn its next power-up slot.
 */
using UnityEngine;

public class InputJoystick : MonoBehaviour {

	public float MaxAlpha = 0.5f;
	public float MinAlpha = 0.0f;
	public float AlphaSpeed = 1f;
	
	public bool IsSelected;
	public UIWidget Widget;
	public Transform Thumb;
	public UIWidget Line;
	public BrushCtrl PlayerControl;

	private Rect BarRect;
	private Vector3 InitialPos, vDir , LastPos;

	public UISprite SpriteThrowPowerUp;
	private int TouchId = -1;

	//-------------------------------------------------------------
	void Start()
	{
		InitRectangle();

		Line.gameObject.SetActive(false);
		Thumb.gameObject.SetActive(false);
		SpriteThrowPowerUp.transform.parent.gameObject.SetActive(false);
	}

	//-------------------------------------------------------------
	public void InitRectangle()
	{
		// With two local humans the screen is split in half: HUMAN_1 gets the right half and every
		// other control gets the left.
		if ( cGame.Game.NumHumanLocalPlayers == 2)
		{
			if ( PlayerControl == BrushCtrl.HUMAN_1) // right side if only 2 players
			BarRect = new Rect(Screen.width * 0.5f, 0, Screen.width * 0.5f, Screen.height);
			else // left side if only 2 players
			BarRect = new Rect(0, 0, Screen.width * 0.5f, Screen.height);
		}
		else
		{		
			// Otherwise each region is an edge strip 20% deep that leaves the corners free; on a
			// 1000x500 screen, HUMAN_1 gets x 800..1000 and y 100..400.
			float EdgeSize = 0.2f;
		
			switch ( PlayerControl)
			{
				case BrushCtrl.HUMAN_1:
					BarRect = new Rect(Screen.width * (1f-EdgeSize), Screen.height * EdgeSize, Screen.width * EdgeSize, Screen.height * (1f - 2f*EdgeSize));
					break;

				case BrushCtrl.HUMAN_2:
					BarRect = new Rect(0, Screen.height * EdgeSize, Screen.width * EdgeSize, Screen.height * (1f - 2f*EdgeSize));
					break;

				case BrushCtrl.HUMAN_3:
					// HUMAN_3 gets the strip at y 0, the bottom in screen coordinates; any other
					// control gets the strip along the top.
					BarRect = new Rect(Screen.width * EdgeSize, 0, Screen.width * (1f- 2f*EdgeSize), Screen.height * EdgeSize);
					break;

				default:
					BarRect = new Rect(Screen.width * EdgeSize, Screen.height * (1f-EdgeSize), Screen.width * (1f- 2f*EdgeSize), Screen.height * EdgeSize);
					break;
			}
		}
	}

	//---------------------------------------------------------------------	
	public void Update()
	{
		if ( !Tools.IsTouchDevice())
		return;

		cPlayer MyPlayer = null;

		for ( int i = 0, c = cSettings.PlayerDescriptors.Count; i < c; ++i)
		{
			// With one local human, HUMAN_1 or HUMAN_2 takes the first descriptor in the list,
			// whatever its control type.
			if ( cSettings.PlayerDescriptors[i].CtrlType == PlayerControl ||
				( cGame.Game.NumHumanLocalPlayers == 1 && (PlayerControl == BrushCtrl.HUMAN_1 || PlayerControl == BrushCtrl.HUMAN_2)))
			{
				MyPlayer = cSettings.PlayerDescriptors[i].pPlayer;
				break;
			}
		}

		// Nothing is updated, and the sprites keep the state Start gave them, unless a player was
		// found and more than one local human is playing.
		if ( MyPlayer == null || cGame.Game.NumHumanLocalPlayers <= 1)
		return;


		UpdateTouchID();	
		IsSelected = TouchId >= 0;

		
		if (IsSelected)
		{
			// The index is valid here because UpdateTouchID has just cleared TouchId if its finger
			// had gone.
			Vector3 MousePos = Input.GetTouch( GetSelectedTouchIndex() ).position;
			Thumb.position = Line.anchorCamera.ScreenToWorldPoint(MousePos);
			Line.transform.position = Line.anchorCamera.ScreenToWorldPoint(MousePos);

			// Only moves of more than 3 pixels change the direction. vDir then moves a fraction of
			// 3 times deltaTime toward the new unit direction, about 5% per frame at 60 fps.
			if ( Vector3.Distance(MousePos, LastPos) > 3 )
			{
				Vector3 Dir = (MousePos - LastPos).normalized;
				vDir = Vector3.Lerp(vDir, Dir, 3f * Time.deltaTime);
				LastPos = MousePos;
				InitialPos = MousePos;
			}

			Line.transform.rotation = Quaternion.LookRotation(vDir) * Quaternion.Euler(0f, -90f, 0f);
		}
		
	
		Line.gameObject.SetActive(IsSelected);
		Thumb.gameObject.SetActive(IsSelected);
		
		// The throw icon is hidden when there are no slots or the first slot holds -1; otherwise
		// it shows the sprite named after that pooled power-up prefab.
		if( cGame.Game.NumHumanLocalPlayers <= 1 ||  MyPlayer.PowerUpSlots.Length == 0 ||  MyPlayer.PowerUpSlots[0] == -1)
		SpriteThrowPowerUp.transform.parent.gameObject.SetActive(false);
		else
		{
			SpriteThrowPowerUp.transform.parent.gameObject.SetActive(true);
			cPowerUp PowerUp = cGame.Game.Pool_PowerUps._prefabPools[MyPlayer.PowerUpSlots[0]].prefab.GetComponent<cPowerUp>();
			SpriteThrowPowerUp.spriteName = PowerUp.name;
		}

	}

	//-------------------------------------------------------------
	public Vector3 GetDirection()
	{
		// The screen x and y of vDir become world x and z, renormalised; when nothing is selected
		// the result is zero.
		if ( IsSelected)
		return new Vector3(vDir.x, 0, vDir.y).normalized;
		else
		return Vector3.zero;
	}


	//-------------------------------------------------------------
	void UpdateTouchID()
	{
		if ( TouchId >= 0)
		{
			int idx = GetSelectedTouchIndex();
			
			if (idx < 0 || Input.touches[idx].phase == TouchPhase.Canceled || Input.touches[idx].phase == TouchPhase.Ended)
			{
				TouchId = -1;
			}
		}
		else
		{
			for ( int  i = 0, c = Input.touchCount; i < c; ++i)
			{
				Touch touch = Input.GetTouch(i);
				Vector3 Pos = touch.position;
				
				// Only a touch that begins inside the region is claimed, so a finger sliding in
				// from elsewhere is ignored.
				if ( BarRect.Contains(Pos) && touch.phase == TouchPhase.Began )
				{
					TouchId = touch.fingerId;
					InitialPos= Pos;
					LastPos = InitialPos;
					return;
				}
			}
		}
	}

	//-------------------------------------------------------------
	int GetSelectedTouchIndex()
	{
		for ( int i = 0, c = Input.touchCount; i < c; ++i)
			if ( Input.GetTouch(i).fingerId == TouchId)
				return i;

		return -1;
	}

	//-------------------------------------------------------------
	bool HasAnyTouchInside()
	{
		for ( int i = 0, c = Input.touchCount; i < c; ++i)
		{
			Touch touch = Input.GetTouch(i);
			Vector3 Pos = touch.position;

			if ( BarRect.Contains(Pos) )
			return true;	
		}

		return false;
	}

	//-------------------------------------------------------------
	public void ThrowPowerUp()
	{
		// Unlike Update, this matches descriptors on control type alone.
		for ( int i = 0, c = cSettings.PlayerDescriptors.Count; i < c; ++i)
		{
			if ( cSettings.PlayerDescriptors[i].CtrlType == PlayerControl)
			{
				cSettings.PlayerDescriptors[i].pPlayer.SpawnNextPowerUpSlot();
				return;
			} 
		}
	}

}
