/*
 * A click asks the logo manager to skip showing the title.
 */
using UnityEngine;

public class TitleSkipButton : MonoBehaviour {

    public LogoManager logoManager;
    public GameObject orenoPanel;

    bool bOrenoSkip;

    void OnClick()
    {
        logoManager.SkipDisplayTitle();
    }

}
