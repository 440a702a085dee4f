/*
 * Builds the scrolling mission list in a grid, filtered to all missions, cleared missions or
 * missions not yet cleared. Mission text comes from missionList and points, completion and
 * new-clear flags come from the mission manager. Each filter change destroys the old rows and
 * creates new ones from the prefab. Because destroyed rows stay until the frame ends, a second
 * reposition runs on a later FixedUpdate. Showing the cleared filter also clears the manager's
 * new-clear flags.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MissionData {
    public string missionText;
}
public class MissionPanel : MonoBehaviour {

    /// <summary>
    /// Both missionList and the manager's missionPoint must hold at least this many entries,
    /// because the all and not-complete filters index 0 to 41.
    /// </summary>
    private const int MAX_MISSION_COUNT = 42;
    public enum FILTER_TYPE
    {
        ALL,
        COMPLETE,
        NONE_COMPLETE,
    }

    public GameObject missionPrefabs;
    public UIGrid uiGrid;
    public UIDraggablePanel dragPanel;
    private bool bNextFrameReposition = false;

    public UICheckbox completeButton;
    public UICheckbox noneCompleteButton;

    public GameObject orenoNewIcon;
    private bool bFirstSetting = true;

    private float curTime;

    public MissionData[] missionList;
	// Use this for initialization
    void Awake()
    {
        GameManager.Instance.SetMissionPanel(this);
    }
	/// <summary>
	/// Opens on the cleared tab when a newly cleared mission exists, and otherwise on the
	/// not-complete tab. The new-clear check runs before SetMissionList, because showing the
	/// cleared list resets those flags.
	/// </summary>
	void Start () {
        
        noneCompleteButton.isChecked = false;
        completeButton.isChecked = false;
        if (MissionManager.Instance.IsNewClearMission())
        {
            SetMissionList(FILTER_TYPE.COMPLETE);
            completeButton.isChecked = true;
        }
        else
        {
            SetMissionList(FILTER_TYPE.NONE_COMPLETE);
            noneCompleteButton.isChecked = true;
        }
       
        // This moves the panel to z -200 in local space.
        gameObject.transform.localPosition = new Vector3(0,0,-200);
	}

    /// <summary>
    /// OnEnable runs before Start on first activation, so without a panel manager the list is built
    /// here first and again in Start.
    /// </summary>
    void OnEnable()
    {
        orenoNewIcon.SetActive(false);
        if (GameManager.Instance.GetUiPanelManager() == null)
        {
            SetMissionList(FILTER_TYPE.NONE_COMPLETE);
            return;
        }
        // Loads the panel prefab so its new-object state can decide whether orenoNewIcon is shown.
        GameObject minatoPanel = GameManager.Instance.GetUiPanelManager().LoadPrefab(UiPanelManager.UI_PANEL.ORENOMINATO);
        OrenoMinatoPanel panel = minatoPanel.GetComponent<OrenoMinatoPanel>();
        if (panel.IsNewObject())
        {
            orenoNewIcon.SetActive(true);
        }
        Debug.Log("good ");

    }
	
	/// <summary>
	/// The rows destroyed by Reset are gone by now, so this reposition lays out only the new rows
	/// and snaps the drag panel back to its start.
	/// </summary>
	void FixedUpdate () {
        
        if (bNextFrameReposition)
        {
            uiGrid.Reposition();

            dragPanel.ResetPosition();
            bNextFrameReposition = false;
        }

	}

    public void SetMissionList(FILTER_TYPE type)
    {

        Reset();
       
        // ミッション全部表示
        if (type == FILTER_TYPE.ALL)
        {            
            for (int i = 0; i < MAX_MISSION_COUNT; i++)
            {
                GameObject missionInstance = Instantiate(missionPrefabs) as GameObject;
                missionInstance.transform.parent = uiGrid.transform;
                missionInstance.transform.localScale = Vector3.one;
                missionInstance.transform.localPosition = Vector3.zero;
                missionInstance.GetComponent<MissionItem>().SetItem(missionList[i].missionText,
                                                                    MissionManager.Instance.missionPoint[i] * 10,
                                                                    MissionManager.Instance.CheckMissionComplete(i),
                                                                    MissionManager.Instance.IsNewClearMission(i));
            }
                
        }
        // クリア済みミッションだけ表示
        else if (type == FILTER_TYPE.COMPLETE)    
        {
            List<int> list = MissionManager.Instance.GetMissionClearList();
            // Walks the clear list from its last entry to its first, so rows appear in reverse
            // list order. The two branches differ only in the new flag passed to the row.
            for (int i = list.Count-1; i >= 0; i--)
            {
                int missionNumber = list[i];

                if (MissionManager.Instance.IsNewClearMission(missionNumber))
                {
                    GameObject missionInstance = Instantiate(missionPrefabs) as GameObject;
                    missionInstance.transform.parent = uiGrid.transform;
                    missionInstance.transform.localScale = Vector3.one;
                    missionInstance.transform.localPosition = Vector3.zero;
                    missionInstance.GetComponent<MissionItem>().SetItem(missionList[missionNumber].missionText,
                                                                  MissionManager.Instance.missionPoint[missionNumber] * 10,
                                                                  true,
                                                                  true);
                }
                else
                {
                    GameObject missionInstance = Instantiate(missionPrefabs) as GameObject;
                    missionInstance.transform.parent = uiGrid.transform;
                    missionInstance.transform.localScale = Vector3.one;
                    missionInstance.transform.localPosition = Vector3.zero;
                    missionInstance.GetComponent<MissionItem>().SetItem(missionList[missionNumber].missionText,
                                                                  MissionManager.Instance.missionPoint[missionNumber] * 10,
                                                                  true,
                                                                  false);
                }
            }
                
        }
        // クリアしてないミッションだけ表示
        else if (type == FILTER_TYPE.NONE_COMPLETE)
        {
            
            for (int i = 0; i < MAX_MISSION_COUNT; i++)
            {
                if (MissionManager.Instance.CheckMissionComplete(i) == false)
                {
                    GameObject missionInstance = Instantiate(missionPrefabs) as GameObject;
                    missionInstance.transform.parent = uiGrid.transform;
                    missionInstance.transform.localScale = Vector3.one;
                    missionInstance.transform.localPosition = Vector3.zero;
                    // The displayed points are ten times the stored value, e.g. 4 becomes "40pt".
                    missionInstance.GetComponent<MissionItem>().SetItem(missionList[i].missionText,
                                                                        MissionManager.Instance.missionPoint[i] * 10,
                                                                        false,
                                                                        false);
                }
            }
        }

        // After the first build, old rows are still counted by this immediate Reposition, so a
        // second pass is scheduled for the next FixedUpdate.
        if (!bFirstSetting)
        {
            bNextFrameReposition = true;
        }
        
        uiGrid.Reposition();
        bFirstSetting = false;

        if (type == FILTER_TYPE.COMPLETE)
        {
            MissionManager.Instance.ClearNewClearMission();
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays the same during this loop
    /// and indexing by i reaches every child.
    /// </summary>
    private void Reset()
    {
        for (int i = 0; i < uiGrid.transform.childCount; i++)
        {
            Destroy(uiGrid.transform.GetChild(i).gameObject);
        }
    }
}
