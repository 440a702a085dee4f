/*
 * Tracks achievement-style missions. CheckMissionComplete(int) tests a mission index against live
 * counters from StatisticsManager and DataManager, and the parameterless CheckMissionComplete
 * records any newly met missions in two lists. missionClearList holds every mission ever recorded,
 * while currentMissionClearList holds those not yet acknowledged and drives the new icon until
 * ClearNewClearMission empties it. Both lists are loaded through ES2 in Awake and written back
 * after each scan, under keys built by MakeFileTag. One instance survives scene loads and is
 * reached through Instance.
 */
using UnityEngine;
using System.Collections.Generic;





public class MissionManager : MonoBehaviour {
    



#region CALSSES ENUM

    // 미션 파일
    private const string MYFILE_NAME = "mission.ei";

    /// <summary>
    /// Loop bound for both the point total and the completion scan; indices 0 to 41 match the cases
    /// in CheckMissionComplete(int), and missionPoint is read at the same indices.
    /// </summary>
    const int MAX_MISSION_COUNT = 42;

    // 포인트
    public int[] missionPoint = { 
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        2,
                                        2,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        1,
                                        2,
                                        1,
                                        1,
                                        1,
                                        1,
                                        2,
                                        1,
                                        1,
                                        2,
                                        2,
                                        1,
                                        2,
                                        1,
                                        2,
                                        2,
                                        2,
                                        2,
                                        3,
                                        3,
                                        3,
                                        2,
                                        3,
                                        2,
                                        2,
                                        2,
                                        1,
                                        2,
                                        2,
                                        1,
                                        0,
                                        0,
                                        0,
                                        0,
                                        0,
                                        0,
                                        0,
                                        0
                                    };



#endregion

    /// <summary>
    /// Backing field for Instance.
    /// </summary>
    private static MissionManager _instance;

    /// <summary>
    /// 파일 명 만드느네
    /// </summary>
    /// <param name="_tag"></param>
    /// <returns></returns>
    public string MakeFileTag(string _tag)
    {
        // Builds an ES2 key within one save file, e.g. MakeFileTag("new_clear_list") gives
        // mission.ei?tag=new_clear_list, so both lists share mission.ei under different tags.
        return string.Format("{0}?tag={1}", MYFILE_NAME, _tag);
    }


#region VARIABLE


    // 업적 달성 리스트
    List<int> missionClearList = null;
    /// <summary>
    /// Missions cleared since the player last acknowledged them; a non-empty list means the new
    /// icon should show.
    /// </summary>
    List<int> currentMissionClearList = null;

    /// <summary>
    /// Optional UI object that is switched on when a clear is pending; this class never switches it
    /// off.
    /// </summary>
    GameObject newIcon = null;

#endregion

    void Awake()
    {
        // Kept across scene loads so the loaded lists stay in memory for the whole session.
        Object.DontDestroyOnLoad(this);
        
        Load();
    }

    public void SetMissionNewIcon(GameObject _ob)
    {
        newIcon = _ob;
        // Shows the icon at once if unacknowledged clears were loaded or recorded before the icon
        // was handed over.
        if (IsNewClearMission())
        {
            newIcon.SetActive(true);
        }
    }


    /// <summary>
    /// 로드
    /// </summary>
    void Load()
    {
        // A missing key means nothing has been saved yet, so an empty list is used; both lists
        // must be non-null before the check and query methods run.
        if (ES2.Exists(MakeFileTag("mission_clear_list")))
        {
            missionClearList = ES2.LoadList<int>(MakeFileTag("mission_clear_list"));
        }
        else
        {
            missionClearList = new List<int>();
        }

        if (ES2.Exists(MakeFileTag("new_clear_list")))
        {
            currentMissionClearList = ES2.LoadList<int>(MakeFileTag("new_clear_list"));
        }
        else
        {
            currentMissionClearList = new List<int>();
        }
    }

    public int GetMissionPoint()
    {
        // Scores from the live conditions rather than the saved list, so a mission whose condition
        // no longer holds adds nothing; e.g. with only missions 0 and 15 met, the total is 1*10 +
        // 2*10 = 30.
        int point = 0;
        for (int i = 0; i < MAX_MISSION_COUNT; i++)
        {
            if (CheckMissionComplete(i))
            {
                point += missionPoint[i] * 10;
            }
        }

        return point;
    }

    /// <summary>
    /// 미션 클리어 리스트 받아오기
    /// </summary>
    /// <returns></returns>
    public List<int> GetMissionClearList()
    {
        // Returns the field itself rather than a copy, so a caller that changes the list changes
        // this manager's state.
        return missionClearList;
    }

    /// <summary>
    /// 미션목록체크
    /// </summary>
    public void CheckMissionComplete()
    {
        int point = 0;

        for (int i = 0; i < MAX_MISSION_COUNT; i++)
        {
            if (CheckMissionComplete(i))
            {
                point += missionPoint[i] * 10;
                // Each index is recorded at most once, and the icon is raised only for first-time
                // clears; this scan never removes entries, so a mission stays recorded even if its
                // condition later fails.
                if (missionClearList.Contains(i) == false)
                {
                    missionClearList.Add(i);
                    currentMissionClearList.Add(i);
                    if (newIcon != null)
                    {
                        newIcon.SetActive(true);
                    }
                }
            }
        }

        // 리스트 저장
        ES2.Save(missionClearList, MakeFileTag("mission_clear_list"));
        // Both lists are written after every scan, even when nothing new was added.
        ES2.Save(currentMissionClearList, MakeFileTag("new_clear_list"));
    }

    // 새로운 미션 획득 했는지 체크
    public bool IsNewClearMission(int missionIndex)
    {
        // True while the given index is still waiting to be acknowledged.
        return currentMissionClearList.Contains(missionIndex);
    }

    public bool IsNewClearMission()
    {
        return currentMissionClearList.Count > 0;
    }

    // 새로 획득한 미션 Clear
    public void ClearNewClearMission()
    {
        // Acknowledges all pending clears and saves the empty list; missionClearList is untouched,
        // so these missions are not flagged as new again.
        currentMissionClearList.Clear();
        ES2.Save(currentMissionClearList, MakeFileTag("new_clear_list"));
    }

    /// <summary>
    /// 업적체크
    /// </summary>
    public bool CheckMissionComplete(int index)
    {
        // Each case compares a current counter with a fixed, inclusive threshold, so the result
        // can change as game data changes.
        switch (index)
        {
            case 0: return CheckEiCountMission(EiObject.EI_INDEX.MINONECO, 30);
            case 1: return CheckEiCountMission(EiObject.EI_INDEX.NECOMUSI, 50);
            case 2: return (StatisticsManager.Instance.GetSocialCount() > 0);
            case 3: if (StatisticsManager.Instance.GetTotalPlayCount() >= 5) return true; return false;
            case 4: if (DataManager.Instance.GetTotalCollectEiList().Count >= 10) return true; return false;
            case 5: if (StatisticsManager.Instance.GetDropEiCount() >= 15) return true; return false;
            case 6: if (StatisticsManager.Instance.GetWeatherPlayCount(WeatherManager.WEATHER.WEATHER_RAIN) >= 10) return true; return false;
            case 7: if (StatisticsManager.Instance.GetMaxCountinuePlayDayCount() >= 2) return true; return false;
            case 8: if (StatisticsManager.Instance.GetTotalPlayCount() >= 20) return true; return false;
            case 9: return (StatisticsManager.Instance.GetSocialCount() >= 3);
            // Compares GetLevel() + 1 with the threshold, so this case holds once GetLevel()
            // returns 2 or more.
            case 10: return (DataManager.Instance.GetLevel() + 1 >= 3);
            case 11: return (StatisticsManager.Instance.GetUraFishingCount() >= 5);
            case 12: if (DataManager.Instance.GetAccumulateCoin() >= 3000) return true; return false;
            case 13: return (StatisticsManager.Instance.GetTotalPlayCount() >= 50);
            case 14: return CheckEiCountMission(EiObject.EI_INDEX.MINONECO, 70);
            case 15: return (StatisticsManager.Instance.GetSocialCount() >= 5);
            case 16: if (StatisticsManager.Instance.GetMaxCountinuePlayDayCount() >= 4) return true; return false;
            case 17: return (DataManager.Instance.GetLevel() + 1 >= 10);
            case 18: return (DataManager.Instance.IsItemBuyComplete(BoatItem.BOAT_ITEM.STAGE_0));
            case 19: if (StatisticsManager.Instance.GetDropEiCount() >= 50) return true; return false;
            case 20: if (DataManager.Instance.GetTotalCollectEiList().Count >= 20) return true; return false;
            case 21: return CheckEiCountMission(EiObject.EI_INDEX.NN, 50);
            case 22: if (DataManager.Instance.GetAccumulateCoin() >= 7000) return true; return false;
            case 23: return (DataManager.Instance.GetLevel() + 1 >= 15);
            case 24: return (StatisticsManager.Instance.GetTotalPlayCount() >= 100);
            case 25: return (StatisticsManager.Instance.GetUraFishingCount() >= 15);
            case 26: if (StatisticsManager.Instance.GetMaxCountinuePlayDayCount() >= 9) return true; return false;
            case 27: if (DataManager.Instance.GetTotalCollectEiList().Count >= 30) return true; return false;
            case 28: if (DataManager.Instance.GetAccumulateCoin() >= 10000) return true; return false;
            case 29: return (DataManager.Instance.GetLevel() + 1 >= 30);
            case 30: return CheckEiCountMission(EiObject.EI_INDEX.TIIUN, 10);
            case 31: return (StatisticsManager.Instance.GetSocialCount() >= 10);
            case 32: return (StatisticsManager.Instance.GetUraFishingCount() >= 50);
            case 33: return (StatisticsManager.Instance.GetTotalPlayCount() >= 200);
            case 34: return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.NEKOMUSI);
            case 35: return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.MINONEKO_TOMODACHI);
            case 36: return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.TORAMINONEKO_NAKAMA);
            case 37: return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.NEKOMINO_NAKAMA);
            case 38: return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.OTOMODACHI);
            case 39: return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.SAIMIN_NAKAMA);
            case 40: return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.MERUHEN_TOBIRA);
            case 41: return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.IEDE);
        }
        // Indices outside 0 to 41 fall through to false.
        return false;
    }

    /// <summary>
    /// 이이구루미 카운트 체크
    /// </summary>
    /// <returns></returns>
    bool CheckEiCountMission(EiObject.EI_INDEX index, int completeCount)
    {
        // The threshold is inclusive, so case 0 passes once the MINONECO count reaches exactly 30.
        int count = StatisticsManager.Instance.GetEiCount(index);
        if (count >= completeCount)
        {
            return true;
        }
        return false;
    }

    public static MissionManager Instance
    {
        get
        {
            // Looks for an existing MissionManager in the scene first, and creates a GameObject
            // carrying one only when none is found; that new component's Awake then loads the
            // saved lists.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(MissionManager)) as MissionManager;
                if (_instance == null)
                {
                    GameObject instance = new GameObject("MissionManager", typeof(MissionManager));
                    _instance = instance.GetComponent<MissionManager>();
                }
            }
            return _instance;
        }
    }
}
