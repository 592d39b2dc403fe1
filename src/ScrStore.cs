/*
 * Store screen that shows the current coin total whenever it is enabled and switches sections by
 * activating one section object and deactivating the others.
 */
using UnityEngine;
 
public class ScrStore : MonoBehaviour 
{
	public UILabel Coins;

	public GameObject Section_PowerUps;
	public GameObject Section_Combos;
    public GameObject Section_Characters;
    public GameObject Section_Maps;
    public GameObject Section_Coins;

    public GameObject SelectionGO;
	
	private void OnEnable()
	{
		UpdateCoins();

		SelectionGO.SetActive( true );
	}



	/// <summary>
	/// Public so that RestorePurchases can refresh the label after a restore.
	/// </summary>
	public void UpdateCoins()
	{
		Coins.text = GameState.Data.NumCoins.ToString();
	}



	/// <summary>
	/// Only the combos section stays active; the other four are turned off.
	/// </summary>
	public void ShowSection_Combos()
	{
		Section_PowerUps.SetActive( false );
		Section_Combos.SetActive( true );
        Section_Characters.SetActive( false );
        Section_Maps.SetActive( false );
        Section_Coins.SetActive( false );
	}



    public void ShowSection_Coins()
    {
        Section_PowerUps.SetActive( false );
        Section_Combos.SetActive( false );
        Section_Characters.SetActive( false );
        Section_Maps.SetActive( false );
        Section_Coins.SetActive( true );
    }
}
