/*
 * Toggles the ticket-count drop panel on click and keeps the chosen count, which item buttons set
 * through SetCount and callers read back with GetCount.
 */
using UnityEngine;

public class SelectTicketCountButton : MonoBehaviour {
    public GameObject dragPanel;
    public TicketPopupBox popupBox;
    
    int selectCount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (dragPanel.activeSelf)
        {
            dragPanel.SetActive(false);
        }
        else
        { 
            dragPanel.SetActive(true);
        }
        
    }

    public void SetCount(int count)
    {
        selectCount = count;
        // Mirrors the count in the popup list's text using the box's format string.
        popupBox.GetComponent<UIPopupList>().selection = string.Format(popupBox.countFormat, count);
    }

    public int GetCount()
    {
        return selectCount;
    }


}
