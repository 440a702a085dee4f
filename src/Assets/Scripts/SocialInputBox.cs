/*
 * Logs the label text of whichever input was just submitted.
 */
using UnityEngine;

public class SocialInputBox : MonoBehaviour {
    public UIInput input;

    void OnSubmit()
    {
        Debug.Log(UIInput.current.label.text);
    }

}
