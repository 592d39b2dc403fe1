using UnityEngine;
using System.Collections.Generic;

public class BannerSelection : MonoBehaviour {

	public GameObject Banner_ITapPirate;
	public GameObject Banner_UnlockGame;
	private GameObject ActiveBanner;

	//-------------------------------------------------------------
	public void OnEnable()
	{
		SelectRandomBanner();
	}

	//-------------------------------------------------------------
	void SelectRandomBanner()
	{
		// Populate a list with the index to childs
		List<int> BannerIdx = new List<int>();
		for ( int i = 0, c = transform.childCount; i < c; ++i)
		BannerIdx.Add(i);

		// Special rules
		// ITapPirate banner needs to appear more often
		int idx = Tools.IndexOfChild(Banner_ITapPirate.transform);
		if ( idx >= 0)
		for ( int i = 0; i < 5; ++i)
		BannerIdx.Add(idx);

		// The UnlockGame child is left out of the selection
		idx = Tools.IndexOfChild(Banner_UnlockGame.transform);
		if ( idx >= 0)
		BannerIdx.Remove(idx);
		
		// Get the random one
		int RandIdx = BannerIdx[Random.Range(0,BannerIdx.Count)];
		
		// Disable all others, holding a reference to the random active one
		for ( int i = 0; i < transform.childCount; ++i)
		{
			if ( i == RandIdx)
			ActiveBanner = transform.GetChild(i).gameObject;
			else
			transform.GetChild(i).gameObject.SetActive(false);
		}
		
		// Activate it
		ActiveBanner.SetActive(true);
	}
	//-------------------------------------------------------------
	public void OnDisable()
	{
	
	}
}
