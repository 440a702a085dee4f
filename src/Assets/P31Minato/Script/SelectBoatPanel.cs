/*
 * Boat selection list that passes the chosen boat to a helper and saves it as stage-select
 * history.
 */
using UnityEngine;

public class SelectBoatPanel : SelectPanelBase {

	public UraModeChangeHelper _helper;
	
	public UIImageButton _button;
	public UILabel _label;
	
	public string buttonText;
	public GameObject buttonTextImage;
	
	public UIGrid _uiGrid;
	public UIDraggablePanel _dragPanel;
	
	protected override void OnAwake()
	{
		GameManager.Instance.SetSelectBoatPanel(this);
		base.OnAwake();
	}
	
	
	protected override void OnChangeItem(BaseItem _item)
	{
		_helper.illustObject = _item.gameObject;
		_helper.Reset( ((BoatItem)_item).boatIndex );
		DataManager.Instance.SetStageSelectHistory( (int)((BoatItem)_item).boatIndex);
	}
	
	protected override void OnBaseEnable()
	{
		// Scrolls left by one cell width per remembered index, so history 2 moves two cells, then
		// recenters on the nearest child.
		_dragPanel.MoveRelative(Vector3.left * _uiGrid.cellWidth * DataManager.Instance.GetStageSelectHistory());
		_uiGrid.GetComponent<UICenterOnChild>().Recenter();
	}
		
}
