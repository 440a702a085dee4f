using UnityEngine;

public class SelectTicketCountButton : MonoBehaviour {
    public GameObject dragPanel;
    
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
    }

    public int GetCount()
    {
        return selectCount;
    }


}
