/*
 * Each time the panel is enabled it hides every equip slot, then fills slots in order with the
 * current stage's items and their owned counts.
 */
using UnityEngine;

using System.Collections.Generic;

public class StartDryPanel : MonoBehaviour {

    public GameObject[] itemEquipList;

    int currentIndex;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void InitItemEquip()
    {
        // There must be no more items than slots in itemEquipList, or indexing past its end
        // throws.
        List<CookItem.COOKITEM> items = DataManager.Instance.GetStageItemList(GameManager.Instance.GetStage());
        
        foreach (CookItem.COOKITEM item in items)
        {
            itemEquipList[currentIndex].GetComponent<StartDryPanelItem>().SetItem(item, DataManager.Instance.GetItemCount(item));
            itemEquipList[currentIndex].SetActive(true);
            currentIndex++;
        }
    }

    void Reset()
    {
        foreach (GameObject item in itemEquipList)
        {
            item.SetActive(false);
        }

        currentIndex = 0;
    }

    void OnEnable()
    {
        Reset();
        InitItemEquip();
    }
}
