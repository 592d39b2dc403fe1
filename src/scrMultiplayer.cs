using UnityEngine;

public class scrMultiplayer : MonoBehaviour 
{
	// Holds the lobby options: AIs, type of game, ready, etc...
	public	UIToggle[] 	LobbyOptions;
	
	// Sends a message according to the type of Match to make through Match Making.
	public byte		MatchMakingFlags;
	
	// Holds the code to acces a private game.
	public UILabel	CustomGameCode;
	
	// Flag to check if match making has to be used.
	private bool	UseMatchMaking	=	false;
}
