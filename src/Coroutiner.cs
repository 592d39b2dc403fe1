using System.Collections;
using UnityEngine;

// Runs coroutines for code that has no MonoBehaviour of its own (or whose object may be switched
// off meanwhile) on a hidden object that survives scene loads.
public static class Coroutiner
{
	class Runner : MonoBehaviour { }

	static Runner Instance;

	public static Coroutine Start(IEnumerator Routine)
	{
		if (Instance == null)
		{
			GameObject Holder = new GameObject("Coroutiner");
			Object.DontDestroyOnLoad(Holder);
			Instance = Holder.AddComponent<Runner>();
		}
		return Instance.StartCoroutine(Routine);
	}
}
