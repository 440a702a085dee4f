using UnityEngine;

public class CookPanel : MonoBehaviour
{
	public UIGrid[] stageUiGrid;	// cook item grid of each stage, in BoatItem.BOAT_ITEM order

	public UIGrid GetCurrentStageUiGrid()
	{
		return stageUiGrid[(int)GameManager.Instance.GetStage()];
	}
}
