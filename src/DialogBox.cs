/*
 * Shows a modal dialog whose text and buttons are set per call. Awake looks up the OK button, the
 * Cancel button and the label under oDialogBox by fixed child paths. ShowDialogBox then activates
 * the box, writes the text in upper case, and shows one or both buttons according to the options
 * value. Awake must run before ShowDialogBox, because the cached references are filled only there.
 */
using System;
using UnityEngine;

public class DialogBox : Singleton<DialogBox>
{
    GameObject btOK;
    GameObject btCancel;
    UILabel label;

    public GameObject oDialogBox;

    // Use this for initialization
    void Awake()
    {
        // The three paths are relative to oDialogBox, so it must be assigned in the inspector
        // before Awake. A missing child makes Find return null, and the following access throws.
        btOK = oDialogBox.transform.Find("Anchor/NoteBook/btOk").gameObject;
        btCancel = oDialogBox.transform.Find("Anchor/NoteBook/btCancel").gameObject;
        label = oDialogBox.transform.Find("Anchor/NoteBook/Label").GetComponent<UILabel>();
    }

    public void ShowDialogBox(string text, DialogBoxOptions options)
    {
        oDialogBox.SetActive(true);
        // text must be non-null, since ToUpper is called on it directly.
        label.text = text.ToUpper();
        // An options value that matches no case leaves both buttons in the active state and
        // position they had after the previous call.
        switch (options)
        {
            case DialogBoxOptions.OK:
                btOK.SetActive(true);
                btCancel.SetActive(false);
                // A lone button is centred by setting its local x to 0 while keeping its y and z.
                btOK.transform.localPosition = new Vector3(0f,
                                                           btOK.transform.localPosition.y,
                                                           btOK.transform.localPosition.z);
                Debug.Log("Only OK Button");
                break;
            case DialogBoxOptions.CANCEL:
                btOK.SetActive(false);
                btCancel.SetActive(true);
                btCancel.transform.localPosition = new Vector3(0f,
                                                               btCancel.transform.localPosition.y,
                                                               btCancel.transform.localPosition.z);
                Debug.Log("Only Cancel Button");
                break;
            case DialogBoxOptions.OKandCANCEL:
                btOK.SetActive(true);
                btCancel.SetActive(true);
                // With both buttons shown, OK sits to the right at x 80 and Cancel to the left at
                // x -90; y and z stay as laid out.
                btOK.transform.localPosition = new Vector3(80,
                                                           btOK.transform.localPosition.y,
                                                           btOK.transform.localPosition.z);
                btCancel.transform.localPosition = new Vector3(-90f,
                                                               btCancel.transform.localPosition.y,
                                                               btCancel.transform.localPosition.z);
                Debug.Log("OK & Cancel Buttons");
                break;
        }
    }
}
