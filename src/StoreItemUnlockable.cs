/*
 * Store entry unlocked with coins and recorded as an achieved token named ItemName. It shows the
 * buy or bought button and, when coins fall short, swaps this page for the coin-purchase page.
 */
using UnityEngine;

public class StoreItemUnlockable : MonoBehaviour 
{
	public string ItemName;
	public int Price;
	public GameObject Button_Buy;
	public GameObject Button_Bought;
	public GameObject ThisPage;
	public GameObject PageBuyCoins;
	public UILabel lPrice;

	
	
	private void Start()
	{
		UpdateValues();
	}



	private bool IsUnlocked()
	{
		return GameState.Data.HasAchievedToken( ItemName );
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
			lPrice.text = Price.ToString();
		}
	}
	

	
	public void BuyItem()
	{
		if( IsUnlocked() )
		{
            return;
        }

        int Coins = GameState.Data.NumCoins;
		if( Coins < Price )
		{
			NoEnoughCoins();
            return;
		}

		// Coins are deducted and the token added before saving, then the buttons refresh to show
		// the item as bought.
		GameState.Data.NumCoins = Coins - Price;
		GameState.Data.AddAchievedToken( ItemName );
		GameState.Save();
		UpdateValues();
    }
	

	
	private void NoEnoughCoins()
	{
		ThisPage.SetActive( false );
		PageBuyCoins.SetActive( true );
	}
}
