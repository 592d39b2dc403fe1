/*
 * A MonoBehaviour with only an empty public constructor and no behaviour.
 */
using UnityEngine;

#pragma warning disable 414

public class ScrMultiplayerGameOver : MonoBehaviour {

	public ScrMultiplayerGameOver()
	{
	}
}
