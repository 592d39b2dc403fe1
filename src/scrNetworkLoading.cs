/*
 * Holds an array of online player objects and a static Instance reference.
 */
using UnityEngine;

public class scrNetworkLoading : MonoBehaviour 
{
	public GameObject[] OnlinePlayers;
	
	static public scrNetworkLoading Instance;
}
