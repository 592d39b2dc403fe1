/*
 * Gates content behind a token: a map asks ShouldShowPayWall, which remembers the map and grants
 * the token for free once the star and level requirements are met, or else reports that the wall
 * must show. While the wall is visible, UpdateValues fills its labels from GameState, the
 * remembered map and localized store prices. The player can pay with coins, with the amount parsed
 * from a label, or through Store.BuyProduct, whose callback grants Token, plus Token2 for the
 * second product. Either path then closes the wall through ExitEffect or by deactivating it.
 */
using UnityEngine;
 
public class PayWall : MonoBehaviour 
{
	public string Token;
	public string Token2;

	public UILabel			Label_NumStars;
	public UILabel			Label_Required_NumStars;
	public UILabel 			Label_NumCoins;
	public UILabel 			Label_Required_Coins;
	public UILabel 			Label_NumLevels;
    public UILabel          Label_Required_Levels;
    public UILabel          Label_IAP_Price;
	public UILabel          Label_IAP_Price2;

    
	public string           RequiredInAppPurchaseProductID;
	public string			RequiredInAppPurchaseProductID2;
    public ManageCampaignLevel[]   RequiredLevels;

    public ScreenTransition ExitEffect;
	

	/// <summary>
	/// Set by ShouldShowPayWall and read by UpdateValues, so the star label depends on
	/// ShouldShowPayWall running before the wall is enabled.
	/// </summary>
	private scrMap       mMap;
	



	public virtual bool ShouldShowPayWall(scrMap Map)
	{
		// A wall tied to either purchase ID never shows through this check.
		if(  !string.IsNullOrEmpty( RequiredInAppPurchaseProductID ) || !string.IsNullOrEmpty( RequiredInAppPurchaseProductID2 ) )
		{
			return false;
		}

		mMap	= Map;

		if( GameState.Data.HasAchievedToken( Token ) )
		{
			return false;
		}

		// The required count comes from the label text: with text "30" and 25 stars on the map,
		// the wall shows.
		if( Label_NumStars != null && Map.NumStars < int.Parse( Label_Required_NumStars.text ) )
		{
			return true;
		}

		for (int i = 0, imax = RequiredLevels.Length; i < imax; i++ )
		{
			// Any required level that has no score yet keeps the wall up.
			if( GameState.Data.MyData.GetLevelScore( RequiredLevels[i].LevelNum ) <= 0 )
			{
				return true;
			}
		}

		if( !string.IsNullOrEmpty( RequiredInAppPurchaseProductID ) )
		{
			return true;
		}
			
		// All requirements are met, so the token is granted and saved, and later calls return
		// early at the token check.
		GameState.Data.AddAchievedToken( Token );
		GameState.Save();
		return false;
	}



	public void ShowPayWall()
	{
		gameObject.SetActive( true );
	}



	private void OnEnable()
	{
		UpdateValues();
	}



	public virtual void UpdateValues()
	{
		if( Label_NumCoins )
		{
			Label_NumCoins.text = GameState.Data.NumCoins.ToString();
		}

		if( Label_NumStars != null )
		{
			Label_NumStars.text = mMap.NumStars.ToString();
		}

		if( Label_NumLevels )
		{
			Label_Required_Levels.text = RequiredLevels.Length.ToString();
			int LevelsOpen = 0;
			for (int i = 0, imax = RequiredLevels.Length; i < imax; i++ )
			{
				if( GameState.Data.MyData.GetLevelScore( RequiredLevels[i].LevelNum ) > 0 )
				{
					LevelsOpen++;
				}
			}

			Label_NumLevels.text = LevelsOpen.ToString();
		}

		if( Label_IAP_Price )
		{
			string packPrice = Store.GetLocalizedPrice( RequiredInAppPurchaseProductID );
			if( ! string.IsNullOrEmpty( packPrice ) )
			{
				Label_IAP_Price.text = packPrice;
			}
		}

		if( Label_IAP_Price2 )
		{
			string packPrice = Store.GetLocalizedPrice( RequiredInAppPurchaseProductID2 );
			if( ! string.IsNullOrEmpty( packPrice ) )
			{
				Label_IAP_Price2.text = packPrice;
			}
		}
	}



	public void UnlockWithCoins()
	{
		// int.Parse throws if the label text is not a plain number.
		int requiredCoins = int.Parse( Label_Required_Coins.text );

		if( GameState.Data.NumCoins >= requiredCoins )
		{
			GameState.Data.NumCoins -= requiredCoins;
			GameState.Data.AddAchievedToken( Token );
			GameState.Save();

			ClosePayWall();
		}
		else
		{
			// With too few coins, the ScreenTransition on the pressed button runs instead of the
			// unlock.
			UIButton.current.GetComponent<ScreenTransition>().Execute();	//open store screen
        }
	}



	public void UnlockWithInAppPurchase()
	{
		Store.BuyProduct( RequiredInAppPurchaseProductID, OnBuyDelegate );
	}

    public void UnlockWithInAppPurchase2()
    {
       Store.BuyProduct(RequiredInAppPurchaseProductID2, OnBuyDelegate);
    }



	void OnBuyDelegate( bool Succesful, UnityEngine.Purchasing.Product item )
	{
		if( Succesful )
		{
			GameState.Data.AddAchievedToken( Token );
			// Only the second product also grants Token2.
			if( item.definition.id == RequiredInAppPurchaseProductID2 )
			{
				GameState.Data.AddAchievedToken( Token2 );
			}
			
			GameState.Save();
        }

		// The wall closes whether or not the purchase succeeded.
		ClosePayWall();
	}



	public void ClosePayWall()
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
