/*
 * Holds an upgradeable item's type, a five-entry price table and its price and stars widgets;
 * Start calls UpdateValues only when all three widgets are assigned.
 */
using UnityEngine;

public class StoreItemUpgradeable : MonoBehaviour 
{
	public eUpgradeableItems Item;
	public int[] Price = new int[ 5 ];
	public UISprite Sprite_PriceCoin;
	public UILabel lPrice;
	public Transform StarsHolder;






	private void Start()
	{
		if( !StarsHolder || !Sprite_PriceCoin || !lPrice )
		{
			return;
		}

		UpdateValues();
	}



	private void UpdateValues()
	{
	}



	private void OnClick()
	{
    }



	private void NoEnoughCoins()
	{
		Debug.LogError( "NotImplemented" );
    }
}
