/*
 * Cycles the localization language on each click, stepping through the list of all languages and
 * wrapping from the last back to the first.
 */
using UnityEngine;

using I2.Loc;
using System.Collections.Generic;

public class LanguajeButton : UnityEngine.MonoBehaviour
{
    List<string> aLanguages;

    void Start ()
    {
        aLanguages = LocalizationManager.GetAllLanguages();
    }

    void OnEnable ()
    {
        // Re-reading the list on every enable keeps it current after the button has been hidden.
        Start();
    }

    void OnClick()
    {
        // If the current language is missing from the list, IndexOf gives -1 and the increment
        // turns it into 0. Example: with 3 languages and the current one at index 2, the index
        // becomes 3 and wraps to 0.
        int iCurrent = aLanguages.IndexOf(LocalizationManager.CurrentLanguage);
        iCurrent++;
        if(iCurrent >= aLanguages.Count) iCurrent=0;

        LocalizationManager.CurrentLanguage = aLanguages[iCurrent];
    }
}
