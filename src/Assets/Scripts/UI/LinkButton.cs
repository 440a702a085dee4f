/*
 * Opens androidWebPage if it is set, and otherwise falls back to webPage.
 */
using UnityEngine;

public class LinkButton : MonoBehaviour {
    public string webPage;
    public string androidWebPage;
    void OnClick()
    {

        if (androidWebPage == string.Empty)
        {
            Application.OpenURL(webPage);
        }
        else
        {
            Application.OpenURL(androidWebPage);
        }
    }
}
