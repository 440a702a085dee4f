/*
 * Clicking the checkbox while it reads as checked opens the Twitter login dialog unless a session
 * is already logged in.
 */
using UnityEngine;

public class TwitterCheckButton : MonoBehaviour {
    UICheckbox uiCheckBox;

	// Use this for initialization
	void Start () {

        uiCheckBox = this.GetComponent<UICheckbox>();

	}

    void OnClick()
    {
        if (uiCheckBox.isChecked)
        {
            if (!TwitterAndroid.isLoggedIn())
            {
                TwitterAndroid.showLoginDialog();
            }
        }
    }

}
