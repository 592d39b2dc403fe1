/*
 * A pay wall variant that never shows through the map check and offers a store page link instead.
 */
using UnityEngine;
 
public class PayWallFullGame : PayWall 
{
	public override bool ShouldShowPayWall( scrMap Map )
	{
		return false;
	}



	public void OpenFullGameInStore()
	{
		Application.OpenURL( "market://details?q=pname:com.ZenneZa.BrushMaster/" );
    }
}
