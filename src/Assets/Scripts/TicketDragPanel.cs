using UnityEngine;

public class TicketDragPanel : MonoBehaviour {

    public GameObject[] itemList;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        int ticketCount = DataManager.Instance.GetTicketCount();

        // Hide everything first so that a smaller count than last time leaves no extra items
        // showing.
        foreach (GameObject item in itemList)
        {
            item.SetActive(false);
        }

        // A count above itemList.Length shows every item, and zero shows none.
        for (int i = 0; i < ticketCount && i < itemList.Length; i++)
        {
            itemList[i].SetActive(true);
        }
    }
}
