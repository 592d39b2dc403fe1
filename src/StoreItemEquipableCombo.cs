/*
 * Store entry for a combo that is first bought with coins and then equipped. UpdateValues shows
 * one of four buttons from GameState: required level, buy, equipped or equip, in that priority.
 * Buying or equipping changes GameState, refreshes every sibling entry under the same parent so
 * that only one shows as equipped, and then saves.
 */
using UnityEngine;
 
public class StoreItemEquipableCombo : MonoBehaviour 
{
	public int Price;
	public int ComboNumber;
	public UILabel lPrice;
	public UILabel lRequiredLevel;
	public GameObject Button_Buy;
	public GameObject Button_Equip;
	public GameObject Button_Equipped;
	public GameObject Button_RequiredLevel;
	public GameObject PageCombo;
	public GameObject PageBuyCoins;





	private void Start()
	{
		UpdateValues();
	}



	private void UpdateValues()
	{
		// Combo numbers in UnlockedCombos mark combos that have already been paid for.
		bool isLocked = ! GameState.Data.UnlockedCombos.Contains( ComboNumber );

		// The level gate is checked first, so an owned combo still shows the required-level button
		// until that level has a score.
		if( !HasRequiredLevel() )
		{
			Button_Buy.SetActive( false );
			Button_Equip.SetActive( false );
			Button_Equipped.SetActive( false );
			Button_RequiredLevel.SetActive( true );
		}
		else if( isLocked )
		{
			Button_Buy.SetActive( true );
			Button_Equip.SetActive( false );
			Button_Equipped.SetActive( false );
			Button_RequiredLevel.SetActive( false );
			
			lPrice.text = Price.ToString();
		}
		else if( GameState.Data.CurrentCombo == ComboNumber )
		{
			Button_Buy.SetActive( false );
			Button_Equip.SetActive( false );
			Button_Equipped.SetActive( true );
			Button_RequiredLevel.SetActive( false );
		}
		else
		{
			Button_Buy.SetActive( false );
			Button_Equip.SetActive( true );
			Button_Equipped.SetActive( false );
			Button_RequiredLevel.SetActive( false );
		}
	}



	public void OnEquip()
	{
		GameState.Data.CurrentCombo = ComboNumber;

		// GetComponentsInChildren on the parent includes this entry and skips inactive ones.
		foreach( StoreItemEquipableCombo AnCombo in transform.parent.GetComponentsInChildren<StoreItemEquipableCombo>() )
		{
			AnCombo.UpdateValues();
		}

		GameState.Save();
	}



	public void OnBuy()
	{
		int Coins = GameState.Data.NumCoins;
		// With 300 coins against a price of 500, the coin page opens and nothing else changes.
		if( Coins < Price )
		{
			NoEnoughCoins();
			return;
		}

		GameState.Data.NumCoins = Coins - Price;
		GameState.Data.UnlockedCombos.Add( ComboNumber );
		// Buying also equips the combo at once.
		GameState.Data.CurrentCombo = ComboNumber;

		foreach( StoreItemEquipableCombo AnCombo in transform.parent.GetComponentsInChildren<StoreItemEquipableCombo>() )
		{
			AnCombo.UpdateValues();
		}

		GameState.Save();
	}
	

	
	private bool HasRequiredLevel()
	{
		// Without both the label and the button there is no gate, so the combo counts as
		// available.
		if( lRequiredLevel == null || Button_RequiredLevel == null )
		{
			return true;
		}

		int LevelMapNum;
		// Label text that is not a number also leaves the combo ungated.
		if( !int.TryParse( lRequiredLevel.text, out LevelMapNum ) )
		{
			return true;
		}
		
		// The label holds a level number, and any positive score on that level passes the gate.
		return GameState.Data.MyData.GetLevelScore( LevelMapNum ) > 0;
	}



	private void NoEnoughCoins()
	{
		PageCombo.SetActive( false );
		PageBuyCoins.SetActive( true );
	}
}
