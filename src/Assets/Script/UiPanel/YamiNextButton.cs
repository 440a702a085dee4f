/*
 * Button handler that calls UraNext on the assigned UraModeChangeHelper when clicked.
 */
using UnityEngine;

public class YamiNextButton : MonoBehaviour {

    public UraModeChangeHelper uraHelper;

    private void Start ()
    {
    }

    private void Update ()
    {
    }

    private void OnClick()
    {
            uraHelper.UraNext();
    }
}
