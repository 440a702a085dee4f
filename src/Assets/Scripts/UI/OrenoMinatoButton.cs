/*
 * Hides the linked new icon when this button is clicked.
 */
using UnityEngine;

public class OrenoMinatoButton : MonoBehaviour {
    public GameObject newIcon;
    void OnClick()
    {
        newIcon.SetActive(false);
    }
}
