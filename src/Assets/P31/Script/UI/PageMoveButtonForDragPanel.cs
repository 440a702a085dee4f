/*
 * Enables or disables a page-turn button for a paged drag panel, based on which grid child the
 * grid's UICenterOnChild has centred. A click shifts the panel by one cell width and recenters it.
 * The check runs again on start, on enable, after each click and about every 0.2 seconds.
 */
using UnityEngine;

public class PageMoveButtonForDragPanel : MonoBehaviour {
		
	public enum DIRECTION
	{
		LEFT,
		RIGHT,
	}
	
	private const string pageNameFormat = "page {0}";

	public UIDraggablePanel _panel;
	public UIGrid _grid;
	public DIRECTION _direction;
	
	private UICenterOnChild _center;
	private float _checkTime = 0.0f;
	// Use this for initialization
	void Start () {
		_center = _grid.gameObject.GetComponent<UICenterOnChild>();
		_center.Recenter();
		CheckButtonActivate();
	}
	
	void OnClick()
	{
		if( _direction == DIRECTION.LEFT )
		{
			// Moving the content right by one cell width brings the previous page into view, and
			// Recenter then snaps to the nearest child.
			_panel.MoveRelative( Vector3.right * _grid.cellWidth );
		}
		else
		{
			_panel.MoveRelative( Vector3.left * _grid.cellWidth );
		}
		
		_center.Recenter();
		CheckButtonActivate();
		
	}
	// Update is called once per frame
	void Update () {
		_checkTime += Time.deltaTime;
		// Polls about five times a second so the button also follows drags that don't go through
		// OnClick.
		if( _checkTime > 0.2f )
		{
			_checkTime = 0.0f;
			CheckButtonActivate();
		}
	}
	
	void OnEnable()
	{
		CheckButtonActivate();
	}
	
	void CheckButtonActivate()
	{
		// Unity runs OnEnable before Start, so the center component may not be cached yet.
		if( _center == null )
		{
			_center = _grid.gameObject.GetComponent<UICenterOnChild>();
			_center.Recenter();
		}
		
		int pageCount = _center.transform.childCount;
		
		// Right after a recenter there may be no centred child, so this pass only asks for a
		// recenter and a later poll updates the button.
		if( _center.centeredObject == null )
		{
			_center.Recenter();
			return;
		}
		Debug.Log( _center.centeredObject.name );
		
		// Child names are expected to follow pageNameFormat, e.g. "page 3": Substring(5) skips
		// "page " and parses 3. Page 0 disables only a LEFT button and page childCount-1 only a
		// RIGHT one, and the button's first child is hidden along with it.
		if( int.Parse(_center.centeredObject.name.Substring(5) )  == 0 )
		{
			if( _direction == DIRECTION.LEFT )
			{
				GetComponent<UIButton>().isEnabled = false;
				transform.GetChild(0).gameObject.SetActive(false);
			}
			else
			{
				GetComponent<UIButton>().isEnabled = true;
				transform.GetChild(0).gameObject.SetActive(true);
			}
		}
		else if( int.Parse(_center.centeredObject.name.Substring(5) ) == pageCount -1 )
		{
			if( _direction == DIRECTION.RIGHT )
			{
				GetComponent<UIButton>().isEnabled = false;
				transform.GetChild(0).gameObject.SetActive(false);
			}
			else
			{
				GetComponent<UIButton>().isEnabled = true;
				transform.GetChild(0).gameObject.SetActive(true);
			}
		}
		else
		{
			GetComponent<UIButton>().isEnabled = true;
			transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Swaps the panel and grid this button drives, and the next poll checks against the new grid's
	/// centred child.
	/// </summary>
	public void ChangePanel(UIDraggablePanel panel, UIGrid grid)
	{
		_panel = panel;
		_grid = grid;	
		_center = _grid.GetComponent<UICenterOnChild>();
	}

}
