/*
 * Shows one mission row: its text with points, a complete mark and a new icon, each set from the
 * arguments.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour {

    public UILabel textLabel;
    public UISprite completeMark;
    public GameObject newIcon;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetItem(string text, int point,bool bComplete,bool bNew)
    {
        // For example, "Cook" with point 30 gives "Cook  (30pt)", with two spaces.
        textLabel.text = string.Format("{0}  ({1}pt)", text, point.ToString());
        if (!bComplete)
        {
            completeMark.gameObject.SetActive(false);
        }
        else
        {
            completeMark.gameObject.SetActive(true);
        }
        if (bNew)
        {
            newIcon.SetActive(true);
        }
        else
        {
            newIcon.SetActive(false);
        }

    }
}
