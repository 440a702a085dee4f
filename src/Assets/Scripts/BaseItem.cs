using UnityEngine;

public class BaseItem : MonoBehaviour
{
	public new string name;	// display name for ItemDescChanger; gameObject.name stays "Boat_N"
	public string desc;
	public int coinCost;
	public int levelLock;

	protected int itemIndex;

	void Start()
	{
		OnStart();
	}

	protected virtual void OnStart()
	{
	}

	public int GetItemIndex()
	{
		return itemIndex;
	}
}
