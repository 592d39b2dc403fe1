/*
 * Store entry for a real-money item tied to a token. It shows the buy or bought button according
 * to GameState and fills the price from the store. After a successful Store.BuyProduct it grants
 * and saves the token, then closes through ExitEffect or by deactivating.
 */
using UnityEngine;
 
public class StoreItemBuyable : MonoBehaviour 
{
    public string   Token;
    public string   ProductID;
    public GameObject Button_Buy;
    public GameObject Button_Bought;

	public UILabel lPrice;

	public ScreenTransition ExitEffect;


	
	private void Start()
	{
		// This runs only once, so a price that is not available at Start leaves the label's
		// existing text.
		UpdateValues();
	}



	private bool IsUnlocked()
	{
		return GameState.Data.HasAchievedToken( Token );
	}



	private void UpdateValues()
	{
		if( IsUnlocked() )
		{
			Button_Buy.SetActive( false );
			Button_Bought.SetActive( true );
		}
		else
		{
			Button_Buy.SetActive( true );
			Button_Bought.SetActive( false );
			string packPrice = Store.GetLocalizedPrice( ProductID );
			if( ! string.IsNullOrEmpty( packPrice ) )
			{
				lPrice.text = packPrice;
			}
		}
	}



	public void BuyItem()
	{
		if( IsUnlocked() )
		{
			return;
		}

		Store.BuyProduct( ProductID, OnBuyDelegate );
    }



	void OnBuyDelegate( bool Succesful, UnityEngine.Purchasing.Product item )
	{
		if( Succesful )
		{
			GameState.Data.AddAchievedToken( Token );
			GameState.Save();
        }

        // The screen closes whether or not the purchase succeeded.
        CloseScreen();
	}



	public void CloseScreen()
	{
		if( ExitEffect )
		{
			ExitEffect.Execute();
		}
		else
		{
			gameObject.SetActive( false );
		}
	}
}
