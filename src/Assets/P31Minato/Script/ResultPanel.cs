/*
 * Result screen that reveals collected items one row at a time. SetResult groups the item list
 * into per-index counts and stores exp and coin. ShowPanel resets the grid and sets bAnimation,
 * and Update then drives the animation. After each SHOW_ITEM_TIME_GAP wait, it adds one item row,
 * then the exp row, then the coin row, and finally shows the back button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultPanel : MonoBehaviour
{
	public UIGrid uiGrid;
	public GameObject eiItemPrefab;
	public GameObject coinItemPrefab;
	public GameObject expItemPrefab;
	public GameObject blankItemPrefab;
	public GameObject backButton;
	public UIDraggablePanel dragPanel;
	
	private const float SHOW_ITEM_TIME_GAP = 0.8f;
	
	private float curTime = 0.0f;
	
	/// <summary>
	/// One grouped result entry: an item index and how many were collected.
	/// </summary>
	private struct EiData
	{
		public int index;
		public int count;
	}
	
	public enum ANIMATION_STEP
	{
		SHOW_EI = 0,
		SHOW_EXP,
		SHOW_COIN,
	}
	
	private Queue<EiData> eiQueue;
	private int exp;
	private int coin;
	private bool bAnimation = false;
	private ANIMATION_STEP animationStep = 0;
	private int eiItemIndex = 0;
	public Vector3 showPosition;
	private int lineCount = 0;
	
	void Awake()
	{
		eiQueue = new Queue<EiData>();	
		GameManager.Instance.SetResultPanel(this);
		
		animationStep = ANIMATION_STEP.SHOW_EI;
		transform.localPosition = showPosition;
	}
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( bAnimation )
		{
			AnimationUpdate();
		}
	}
	
	void AnimationUpdate()
	{
		curTime += Time.deltaTime;
		if( curTime < SHOW_ITEM_TIME_GAP)
		{
			// Until the first row appears, the grid and scroll position are laid out again on
			// every waiting frame.
			if( lineCount == 0 )
			{
				uiGrid.Reposition();
				dragPanel.ResetPosition();
			}
			return;
		}
		
		
		GameObject item = null;
		
		switch(animationStep)
		{
		case ANIMATION_STEP.SHOW_EI:
			// With nothing queued, this tick only moves to the exp step and restarts the timer, so
			// the exp row appears one gap later.
			if( eiQueue.Count == 0 )
			{
				animationStep = ANIMATION_STEP.SHOW_EXP;
				curTime = 0.0f;
				return;
			}
			EiData eiData = eiQueue.Dequeue();
			
			item = Instantiate( eiItemPrefab ) as GameObject;
			item.GetComponent<EiResultItem>().SetItem((EiObject.EI_INDEX)eiData.index, eiData.count, DataManager.Instance.IsNewCollectEiIngame((EiObject.EI_INDEX)eiData.index));
			Destroy(item.GetComponent<UIPanel>());
			item.transform.parent = uiGrid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.position = Vector3.zero;
			item.name = string.Format("eiItem{0}",eiItemIndex++);
			
			// Dequeuing the last item switches to exp at once, so the exp row follows after the
			// normal gap with no empty tick.
			if( eiQueue.Count == 0 )
			{
				animationStep = ANIMATION_STEP.SHOW_EXP;
			}
			
		
		break;
		case ANIMATION_STEP.SHOW_EXP:
			item = Instantiate(expItemPrefab) as GameObject;
			item.GetComponent<ResultScoreItem>().SetScore(exp);
			item.transform.parent = uiGrid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.position = Vector3.zero;
			item.name = string.Format("eiItem{0}",eiItemIndex++);
			animationStep = ANIMATION_STEP.SHOW_COIN;
			break;
		case ANIMATION_STEP.SHOW_COIN:
			item = Instantiate(coinItemPrefab) as GameObject;
			item.GetComponent<ResultScoreItem>().SetScore(coin);
			item.transform.parent = uiGrid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.position = Vector3.zero;
			item.name = string.Format("eiItem{0}",eiItemIndex++);
			// Coin is the last row, so the animation stops and the back button appears.
			bAnimation = false;
			backButton.SetActive(true);
			break;
		}
		
		if( item == null )
		{
			Debug.LogError("result animation is error.");
		}
		
		GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_RESULT_LIST);
		uiGrid.Reposition();
		Vector3 pos = item.transform.localPosition;
		pos.z = -10.0f;
		item.transform.localPosition = pos;
		curTime = 0.0f;
		
		lineCount++;
		
		// From the fourth row on, each new row scrolls the list up by one cell height.
		if( lineCount > 2)
		{
			dragPanel.MoveRelative( Vector3.up * uiGrid.cellHeight );
		}
	}
	
	public void SetResult(List<int> _eiList, int _exp, int _coin)
	{
		eiQueue.Clear();
		
		Dictionary<int,int> eiDataList = new Dictionary<int, int>();
		// Counts duplicates: [3,3,5] becomes {3:2, 5:1}, giving two queued rows.
		foreach( int ei in _eiList )
		{
			if( eiDataList.ContainsKey(ei) == false )
			{
				eiDataList.Add(ei,1);
			}
			else
			{
				eiDataList[ei] = eiDataList[ei] + 1;
			}
		}
		
		foreach( KeyValuePair<int,int> e in eiDataList)
		{
			EiData data = new EiData();
			data.index = e.Key;
			data.count = e.Value;
			
			eiQueue.Enqueue(data);
		}
		
		exp = _exp;
		coin = _coin;
	}
	
	public void ShowPanel()
	{
		// Reset deactivates this object, so it is activated again below. Setting bAnimation last
		// starts the sequence that Update drives.
		Reset ();
		gameObject.transform.localPosition = showPosition;
		gameObject.SetActive(true);
		uiGrid.Reposition();
		dragPanel.ResetPosition();
		bAnimation = true;
	}
	
	void OnEnable()
	{
		// The Fluct icon calls are skipped while GameManager.bShowPopupAd is true.
		if( GameManager.Instance.bShowPopupAd == false )
		{
			GameManager.Instance.ShowFluctIcon();
		}
	}
	
	void OnDisable()
	{
		if( GameManager.Instance.bShowPopupAd == false )
		{
			GameManager.Instance.HideFluctIcon();
		}
	}
	
	public void Reset()
	{
		curTime = 0.0f;
		lineCount = 0;
		eiItemIndex = 0;
		// Destroy is deferred to the end of the frame, so children stay counted during this loop
		// and the index walk covers them all.
		for(int i = 0; i < uiGrid.transform.childCount; i++)
		{
			Destroy (uiGrid.transform.GetChild(i).gameObject);
		}
		uiGrid.Reposition();
		
		// Deactivating runs OnDisable, which hides the icon when no popup ad is shown.
		gameObject.SetActive(false);
		backButton.SetActive(false);
		animationStep = ANIMATION_STEP.SHOW_EI;
	}
}
