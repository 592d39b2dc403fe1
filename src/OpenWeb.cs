/*
 * Opens the configured URL when the component receives OnClick.
 */
using UnityEngine;

public class OpenWeb : MonoBehaviour 
{
	public string		URL;

	public void OnClick () {
		Application.OpenURL(URL);
	}
}
