/*
 * Swaps between the main menu and the login panel. ShowDialogBox hides the menu and shows the
 * panel, and CheckDataAndLog does the reverse.
 */
using UnityEngine;

public class LoginBox : Singleton<LoginBox>
{
    public GameObject oLoginBox;
    public GameObject MainMenuScreen;


	// Use this for initialization
	void Awake () {
        
    }

    public void ShowDialogBox()
    {
        MainMenuScreen.SetActive(false);
        oLoginBox.SetActive(true);
    }

    /// <summary>
    /// No input is read here; the method only closes the panel and restores the menu.
    /// </summary>
    public void CheckDataAndLog()
    {
        oLoginBox.SetActive(false);
        MainMenuScreen.SetActive(true);
    }
}
