/*
 * Drives the main menu. It tries a sign-in when an account exists, shows and flips the camera
 * mode, quits on Escape, and sends the social button to the social screen or the login screen.
 */
using UnityEngine;

public class scrMainMenu : MonoBehaviour 
{
    public UILabel LabelCameraType;

    public ScreenTransition TransitionToLogIn;

    public GameObject OptionGO_Social;

    void Update()
    {
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void Start()
    {

        if (!SocialManager.fb.IsLogged() && GameState.Data.HasAccount())
        { // try authentification
            SocialManager.StartAuthentification(OnAuthentificated, true);
        }
        // Substring(5) drops the first five characters of the enum name, so every camera type name
        // needs at least five.
        LabelCameraType.text = cSettings.CameraType.ToString().Substring(5);
      
    }

    public void OnAuthentificated(bool LoggedIn)
    {
        Debug.Log("Main Menu.Authentificated " + LoggedIn + " " +GameState.Data.Friends.Count);
    
    }


    public void ToogleCameraMode()
    {
        // Subtracting the value from 1 swaps between the types numbered 0 and 1.
        cSettings.CameraType = (cCamera.eCameraType)(1 - (int)cSettings.CameraType);

        LabelCameraType.text = cSettings.CameraType.ToString().Substring(5);
    }

    public void SendEmailWithSuggestions()
    {
        string mail_subject = @"mailto:suggestions@studio.example?subject=Suggestions%20for%20Brush%20Master%20Beta2";

        Application.OpenURL(mail_subject);
    }

    public void OpenSocial()
    {
        if (SocialManager.fb.IsLogged())
        {
            // The clicked button's own ScreenTransition is used, so each caller supplies its own
            // target.
            UIButton.current.GetComponent<ScreenTransition>().Execute();
        }
        else
        {
            TransitionToLogIn.Execute();
        }
    }
}
