/*
 * Starts a store purchase restore and refreshes the store screen's coin label when the restore
 * callback arrives.
 */
using UnityEngine;
 
public class RestorePurchases : MonoBehaviour 
{
	public ScrStore		StoreScreen;


	public void DoRestorePurchases()
	{
		Store.RestorePurchases( OnRestorePurchasesDelegate );
	}

	void OnRestorePurchasesDelegate( bool Succesful )
	{
		StoreScreen.UpdateCoins();
	}
}
