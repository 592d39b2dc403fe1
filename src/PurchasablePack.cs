/*
 * Plain data holder for a pack's coin cost, description, power image names and locked state.
 */
using UnityEngine;
 
public class PurchasablePack : MonoBehaviour 
{
	public int 			Cost;
	public string		BuyDescription;
	public string[]		ImagesForPowerSelection;

	public bool			IsLocked;
}
