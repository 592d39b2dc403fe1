/*
 * On each enable, turns off every object in all four lists, then turns on either the
 * achieved-token list or the no-token list, depending on whether Token is set and already achieved
 * in GameState.
 */
using UnityEngine;
 
public class LiteVersionSwitch : MonoBehaviour 
{
	public GameObject[]	EnableWhenLite;
	public GameObject[]	EnableWhenNoIAP;
	public GameObject[]	EnableWhenAchievedToken;
	public GameObject[] EnableWhenNoAchievedToken;
	public string Token;

	public void OnEnable()
	{
		EnableList( EnableWhenNoIAP, false );
		EnableList( EnableWhenAchievedToken, false );
		EnableList( EnableWhenNoAchievedToken, false );
		EnableList( EnableWhenLite, false );

		if( !string.IsNullOrEmpty( Token ) && GameState.Data.HasAchievedToken( Token ) )
		{
			EnableList( EnableWhenAchievedToken, true );
		}
		else
		{
			EnableList( EnableWhenNoAchievedToken, true );
		}
	}



	private void EnableList( GameObject[] list, bool Enable )
	{
		// Null entries are skipped, but the array itself must be assigned, since its Length is
		// read.
		for (int i = 0, imax = list.Length; i < imax; i++ )
		{
			if( list[i] != null )
			{
				list[i].SetActive( Enable );
			}
		}
	}
}
