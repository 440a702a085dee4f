/*
 * Keeps the player's persistent progress (coins, experience, item counts, collected entries,
 * tickets, level and several flags) in memory and writes each change straight to an ES2 file under
 * a per-value tag. Awake loads everything once, reading each key from the main file first and
 * falling back to a second backup file, and Update rewrites most values to that backup file every
 * 60 seconds. Other code reaches the single component through the static Instance property.
 * Lifetime totals sit beside per-run "current" counters that Reset clears, and the collection and
 * stage lookups refill shared lists on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Groups used by GetColletTypeEiList to choose which EI_INDEX values make up one collection
    /// set; MINATONO_ILLUSION has no case there, so its set comes back empty.
    /// </summary>
    public enum COLLECT_TYPE
    {
        NEKOMUSI,
        MINONEKO_TOMODACHI,
        TORAMINONEKO_NAKAMA,
        NEKOMINO_NAKAMA,
        OTOMODACHI,
        SAIMIN_NAKAMA,
        MERUHEN_TOBIRA,
        IEDE,
        MINATONO_ILLUSION,
    }

    /// <summary>
    /// Both files share the same tag names, so every key saved to the main file has a same-named
    /// slot in the backup file that LoadData can fall back to.
    /// </summary>
    private const string MYFILE_NAME = "data.ei";
    private const string MYFILE_NAME_OLD = "data_old.ei";
    /// <summary>
    /// Seconds, compared in Update against the sum of Time.deltaTime.
    /// </summary>
    private const float BACKUP_TARGET_TIME = 60.0f;
    /// <summary>
    /// Cached by Instance after the first lookup or creation.
    /// </summary>
    private static DataManager _instance;

    //-----------------------------------------------------------------------------------
    private int total_user_coin;
    /// <summary>
    /// total_user_coin and total_user_exp are lifetime values kept across runs, unlike the current_
    /// counters below.
    /// </summary>
    private int total_user_exp;
    
    /// <summary>
    /// Gains of the current run; Reset sets them back to zero while the totals stay.
    /// </summary>
    private int current_user_coin;
    private int current_user_exp;
    /// <summary>
    /// Highest coin balance ever reached; only AddCoin and LoadData raise it, and nothing here
    /// lowers it.
    /// </summary>
    private int accumulate_coin;
    private int _ticket_count;

    /// <summary>
    /// Saved and loaded as DateTime ticks under the "start_dry_time" tag.
    /// </summary>
    private DateTime eiInstanceTime;
    /// <summary>
    /// total_collect_list holds each collected index once, while cur_collect_list gets one entry
    /// per collection in the current run and can hold duplicates.
    /// </summary>
    private List<int> total_collect_list;
    private List<int> cur_collect_list;
    
    /// <summary>
    /// Scratch lists that GetColletTypeEiList and GetStageItemList clear and refill; callers get
    /// this same instance back, so a list they hold changes on the next call.
    /// </summary>
    private List<EiObject.EI_INDEX> stageEiList;
    private List<CookItem.COOKITEM> stageItemList;
    /// <summary>
    /// Indexes collected for the first time: entries in new_collectList are removed one by one by
    /// ReadNewCollectEi, while new_collectListInGame is cleared by Reset. Neither is saved, so the
    /// marks are gone after a restart.
    /// </summary>
    private List<EiObject.EI_INDEX> new_collectList;
    private List<EiObject.EI_INDEX> new_collectListInGame;

    
    /// <summary>
    /// itemCountArray is the current stock per CookItem index, which DecreaseItemCount lowers;
    /// accumulateItemCountArray counts every item ever added and is never lowered here. LoadData
    /// makes both at least 8 long.
    /// </summary>
    private int[] itemCountArray;
    private int[] accumulateItemCountArray;

    private int stage_select_history = 0;
    private int userLevel = 0;

    private bool bFirstStart = false;

    private bool bUpdateBonus113;
    private bool bUpdateBonus201;
    private bool bCameraUpdateNotify;
    /// <summary>
    /// Seconds since the last backup, driven by Update.
    /// </summary>
    private float curTime = 0.0f;
    private GameObject collectNewIcon;
    /// <summary>
    /// Held in local time; the file stores UTC ticks.
    /// </summary>
    private DateTime lastKadaiGradeTime;
    /// <summary>
    /// Stays -1 until a saved value is loaded or SetMinatoClickLevel is called.
    /// </summary>
    private int minatoClickLevel = -1;

    /// <summary>
    /// Builds the ES2 path for a key in the main file, e.g. MakeFileTag("my_coin") gives
    /// "data.ei?tag=my_coin", so all keys share one file.
    /// </summary>
    public string MakeFileTag(string _tag)
    {
        return string.Format("{0}?tag={1}", MYFILE_NAME, _tag);
    }

    /// <summary>
    /// Same as MakeFileTag but for the backup file, e.g. "data_old.ei?tag=my_coin".
    /// </summary>
    public string MakeFileTag_Backup(string _tag)
    {
        return string.Format("{0}?tag={1}", MYFILE_NAME_OLD, _tag);
    }
    #region Coin

    /// <summary>
    /// Adds to both the lifetime balance and the run gain and saves both, then raises the record if
    /// it was passed. Example: total 100, record 150, add 80 gives total 180, which beats 150, so
    /// the record becomes 180 and is saved.
    /// </summary>
    public void AddCoin(int _coin)
    {
        total_user_coin += _coin;
        current_user_coin += _coin;
        ES2.Save(total_user_coin, MakeFileTag("my_coin"));
        ES2.Save(current_user_coin, MakeFileTag("current_gain_coin"));
        if (total_user_coin > accumulate_coin)
        {
            accumulate_coin = total_user_coin;
            ES2.Save(accumulate_coin, MakeFileTag("accumulate_coin"));
        }
    }

    /// <summary>
    /// Lowers only the lifetime balance; the run gain and the record stay. A result below zero is
    /// logged and clamped, e.g. 30 minus 50 becomes 0.
    /// </summary>
    public void DecreaseCoin(int _coin)
    {
        total_user_coin -= _coin;
        if (total_user_coin < 0)
        {
            Debug.LogError("coin is minus");
            total_user_coin = 0;
        }
        ES2.Save(total_user_coin, MakeFileTag("my_coin"));
    }

    #endregion

    /// <summary>
    /// Once more than 60 seconds of frame time have built up, the timer restarts and every value in
    /// BackupData is rewritten, so the backup file can lag the main file by up to about a minute.
    /// </summary>
    void Update()
    {
        curTime += Time.deltaTime;
        if (curTime > BACKUP_TARGET_TIME)
        {
            curTime = 0.0f;
            BackupData();
            Debug.Log("datamanager backup Data");
        }
    }

    /// <summary>
    /// Writes the in-memory values to the backup file under the tags LoadData uses as fallbacks;
    /// latest_kadai_time is not among them, so it has no backup copy.
    /// </summary>
    void BackupData()
    {
        ES2.Save(eiInstanceTime.Ticks, MakeFileTag_Backup("start_dry_time"));
        ES2.Save(total_user_exp, MakeFileTag_Backup("total_exp"));
        ES2.Save(total_user_coin, MakeFileTag_Backup("my_coin"));
        ES2.Save(accumulate_coin, MakeFileTag_Backup("accumulate_coin"));
        ES2.Save(current_user_exp, MakeFileTag_Backup("current_gain_exp"));
        ES2.Save(current_user_coin, MakeFileTag_Backup("current_gain_coin"));
        ES2.Save(total_collect_list, MakeFileTag_Backup("total_collect"));
        ES2.Save(cur_collect_list, MakeFileTag_Backup("current_collect"));
        ES2.Save(itemCountArray, MakeFileTag_Backup("item_equip_infomation"));
        ES2.Save(accumulateItemCountArray, MakeFileTag_Backup("accumulate_item_count"));
        ES2.Save(_ticket_count, MakeFileTag_Backup("yami_ticket_count"));
        ES2.Save(minatoClickLevel, MakeFileTag_Backup("oreno_minato_click_level"));
        ES2.Save(stage_select_history, MakeFileTag_Backup("stage_select_history"));
        ES2.Save(userLevel, MakeFileTag_Backup("user_level"));
        ES2.Save(bUpdateBonus201, MakeFileTag_Backup("update_bonus_201"));
        ES2.Save(bCameraUpdateNotify, MakeFileTag_Backup("camera_update_notify_3"));
    }

    /// <summary>
    /// Lifetime balance after spending, not the run gain.
    /// </summary>
    public int GetUserCoin()
    {
        return total_user_coin;
    }

    /// <summary>
    /// Saves UTC ticks but keeps local time in memory; LoadData turns the stored ticks back with
    /// ToLocalTime, so the two agree after a restart.
    /// </summary>
    public void SaveLatestKadaiTime()
    {
        lastKadaiGradeTime = DateTime.UtcNow.ToLocalTime();
        ES2.Save(DateTime.UtcNow.Ticks, MakeFileTag("latest_kadai_time"));
    }

    public DateTime GetLatestKadaiTime()
    {
        return lastKadaiGradeTime;
    }

    public int GetAccumulateCoin()
    {
        return accumulate_coin;
    }

    public int GetCurrentUserCoin()
    {
        return current_user_coin;
    }

    #region Collect

    #endregion
    #region Exp

    /// <summary>
    /// The lifetime total stops growing once the exp manager reports max level, but the run gain
    /// always grows; both are saved even when the total did not change.
    /// </summary>
    public void AddUserExp(int exp)
    {
        if (!GameManager.Instance.GetExpManager().IsMaxLevel())
        {
            total_user_exp += exp;
        }
        current_user_exp += exp;
        ES2.Save(total_user_exp, MakeFileTag("total_exp"));
        ES2.Save(current_user_exp, MakeFileTag("current_gain_exp"));
    }

    public int GetUserExp()
    {
        return total_user_exp;
    }

    public int GetCurrentUserExp()
    {
        return current_user_exp;
    }
    #endregion

	/// <summary>
	/// Saved to the main file here; the backup copy follows on the next BackupData.
	/// </summary>
	public void SetStartDryTime(DateTime _time)
	{
		eiInstanceTime = _time;
		ES2.Save(eiInstanceTime.Ticks, MakeFileTag("start_dry_time"));
		Debug.Log(eiInstanceTime);
	}
    public DateTime GetStartDryTime()
    {
        return eiInstanceTime;
    }

    /// <summary>
    /// The enum value is used directly as the array index, so it must be below the array length (8
    /// for arrays created or padded in LoadData). Both arrays are saved whole on each call.
    /// </summary>
    public void AddItemCount(CookItem.COOKITEM itemIndex, int count)
    {
        itemCountArray[(int)itemIndex] += count; 
        ES2.Save(itemCountArray, MakeFileTag("item_equip_infomation"));

        accumulateItemCountArray[(int)itemIndex] += count;
        ES2.Save(accumulateItemCountArray, MakeFileTag("accumulate_item_count"));

        GameManager.Instance.DebugText(string.Format("{0} total buy Count : {1}", itemIndex.ToString(), accumulateItemCountArray[(int)itemIndex]));
    }

    public int GetItemCount(CookItem.COOKITEM itemIndex)
    {
        return itemCountArray[(int)itemIndex];
    }

    public int GetAccumulateItemCount(CookItem.COOKITEM itemIndex)
    {
        return accumulateItemCountArray[(int)itemIndex];
    }

    /// <summary>
    /// True only when the stage has at least one item and each of them has a lifetime count above
    /// zero, so items already used up still count as bought. Stages with no case in
    /// GetStageItemList give an empty list and return false.
    /// </summary>
    public bool IsItemBuyComplete(BoatItem.BOAT_ITEM stage)
    {
        List<CookItem.COOKITEM> stageItemList = DataManager.Instance.GetStageItemList(stage);
        if (stageItemList.Count == 0)
            return false;
        for (int i = 0; i < stageItemList.Count; i++)
        {
            if (accumulateItemCountArray[(int)stageItemList[i]] == 0)
                return false;
        }

        return true;
    }

    /// <summary>
    /// True when the current stock, not the lifetime count, is above zero.
    /// </summary>
    public bool IsRemainItem(CookItem.COOKITEM itemIndex)
    {
        Debug.Log((CookItem.COOKITEM)( (int)itemIndex + itemCountArray[(int)itemIndex]));
        return  (itemCountArray[(int)itemIndex] > 0 ? true : false);
    }

    /// <summary>
    /// Uses up one of each item in the current stage's list, clamping at zero, e.g. stocks 2 and 0
    /// become 1 and 0. Lifetime counts are left as they are.
    /// </summary>
    public void DecreaseItemCount()
    {
        List<CookItem.COOKITEM> stageItemList = DataManager.Instance.GetStageItemList(GameManager.Instance.GetStage());
        for (int i = 0; i < stageItemList.Count; i ++)
        {
            int itemIndex = (int)stageItemList[i];
            itemCountArray[itemIndex] -= 1;
            if (itemCountArray[itemIndex] < 0)
                itemCountArray[itemIndex] = 0;
        }


        ES2.Save(itemCountArray, MakeFileTag("item_equip_infomation"));
        
    }
    
    /// <summary>
    /// True only when LoadData found total_exp in neither file during this launch.
    /// </summary>
    public bool IsFirstGame()
    {
        return bFirstStart;
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this object across scene loads. The new-collection lists are created
    /// here after LoadData, so NotifyCollectEi and the IsNewCollectEi methods need Awake to have
    /// run first.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
        LoadData();
        new_collectList = new List<EiObject.EI_INDEX>();
        new_collectListInGame = new List<EiObject.EI_INDEX>();
        
    }

    /// <summary>
    /// For each key the main file wins and the backup file is used only when the main key is
    /// missing; when neither exists the field keeps its default. total_exp is the one key where
    /// both files are compared.
    /// </summary>
    private void LoadData()
    {
        stageEiList = new List<EiObject.EI_INDEX>();
        stageItemList = new List<CookItem.COOKITEM>();
        
        if (ES2.Exists(MakeFileTag("start_dry_time")))
        {
            long savedTime = ES2.Load<long>(MakeFileTag("start_dry_time"));
            eiInstanceTime = new DateTime(savedTime);
        }
        else if (ES2.Exists(MakeFileTag_Backup("start_dry_time")))
        {
            long savedTime = ES2.Load<long>(MakeFileTag_Backup("start_dry_time"));
            eiInstanceTime = new DateTime(savedTime);
        }


        if(ES2.Exists(MakeFileTag("total_exp")))
        {
            total_user_exp = ES2.Load<int>(MakeFileTag("total_exp"));
            // The larger of the two values is kept, e.g. main 500 and backup 620 load as 620.
            if(ES2.Exists(MakeFileTag_Backup("total_exp")))
            {
                int total_user_exp_backup = ES2.Load<int>(MakeFileTag_Backup("total_exp"));
                if (total_user_exp < total_user_exp_backup)//バックアップを優先する
                    total_user_exp = total_user_exp_backup;
            }
        }
        else if((ES2.Exists(MakeFileTag_Backup("total_exp"))))
        {
           total_user_exp = ES2.Load<int>(MakeFileTag_Backup("total_exp"));
        }
        else
        {
            // Writes 0 so the key exists on later launches, which is what makes bFirstStart true
            // only once.
            ES2.Save(total_user_exp, MakeFileTag("total_exp"));
            bFirstStart = true;
        }

        if ( ES2.Exists( MakeFileTag("my_coin") ) )
        {
            total_user_coin = ES2.Load<int>(MakeFileTag("my_coin"));
		}
        else if(ES2.Exists(MakeFileTag_Backup("my_coin")))
        { 
           total_user_coin = ES2.Load<int>(MakeFileTag_Backup("my_coin"));
        }

		if ( ES2.Exists(MakeFileTag("accumulate_coin")))
        {
            accumulate_coin = ES2.Load<int>(MakeFileTag("accumulate_coin"));
        }
        else if(ES2.Exists(MakeFileTag_Backup("accumulate_coin")))
        { 
           accumulate_coin = ES2.Load<int>(MakeFileTag_Backup("accumulate_coin"));
        }

        // Brings the record up to the balance if it fell behind, e.g. a balance of 200 with no
        // saved record gives a record of 200, which is saved.
        if (total_user_coin > accumulate_coin)
        {
            accumulate_coin = total_user_coin;
            ES2.Save(accumulate_coin, MakeFileTag("accumulate_coin"));
        }

        if (ES2.Exists(MakeFileTag("current_gain_exp")))
        {
            current_user_exp = ES2.Load<int>(MakeFileTag("current_gain_exp"));
        }
        else if (ES2.Exists(MakeFileTag_Backup("current_gain_exp")))
        {
            current_user_exp = ES2.Load<int>(MakeFileTag_Backup("current_gain_exp"));
        }

        if (ES2.Exists(MakeFileTag("current_gain_coin")))
        {
            current_user_coin = ES2.Load<int>(MakeFileTag("current_gain_coin"));
        }
        else if (ES2.Exists(MakeFileTag_Backup("current_gain_coin")))
        {
            current_user_coin = ES2.Load<int>(MakeFileTag_Backup("current_gain_coin"));
        }

        if (ES2.Exists(MakeFileTag("total_collect")))
        { total_collect_list = ES2.LoadList<int>(MakeFileTag("total_collect")); }
        else if (ES2.Exists(MakeFileTag_Backup("total_collect")))
        { total_collect_list = ES2.LoadList<int>(MakeFileTag_Backup("total_collect")); }
        else
        {
            // Starting with empty lists lets later Contains and Add calls work on a first launch.
            total_collect_list = new List<int>();
        }

        if (ES2.Exists(MakeFileTag("current_collect")))
        {
            cur_collect_list = ES2.LoadList<int>(MakeFileTag("current_collect"));
        }
        else if (ES2.Exists(MakeFileTag_Backup("current_collect")))
        {
            cur_collect_list = ES2.LoadList<int>(MakeFileTag_Backup("current_collect"));
        }
        else
        {
            cur_collect_list = new List<int>();
        }

        if (ES2.Exists(MakeFileTag("item_equip_infomation")))
        {
            itemCountArray = ES2.LoadArray<int>(MakeFileTag("item_equip_infomation"));
            // Arrays of 8 or fewer entries are copied into a new array of 8 with zeros after the
            // loaded values, e.g. length 5 becomes the 5 values followed by three zeros; longer
            // arrays are kept as loaded.
            if (itemCountArray.Length <= 8)
            {
                int[] tmpArray = new int[8];
                for (int i = 0; i < itemCountArray.Length; i++)
                    tmpArray[i] = itemCountArray[i];

                itemCountArray = tmpArray;
            }
        }
        else if (ES2.Exists(MakeFileTag_Backup("item_equip_infomation")))
        {
            itemCountArray = ES2.LoadArray<int>(MakeFileTag_Backup("item_equip_infomation"));
            if (itemCountArray.Length <= 8)
            {
                int[] tmpArray = new int[8];
                for (int i = 0; i < itemCountArray.Length; i++)
                    tmpArray[i] = itemCountArray[i];

                itemCountArray = tmpArray;
            }
        }
        else
        {
            itemCountArray = new int[8];
            for (int i = 0; i < itemCountArray.Length; i++)
                itemCountArray[i] = 0;
        }


        if (ES2.Exists(MakeFileTag("accumulate_item_count")))
        {
            accumulateItemCountArray = ES2.LoadArray<int>(MakeFileTag("accumulate_item_count"));
            if (accumulateItemCountArray.Length <= 8)
            {
                int[] tmpArray = new int[8];
                for (int i = 0; i < accumulateItemCountArray.Length; i++)
                    tmpArray[i] = accumulateItemCountArray[i];

                accumulateItemCountArray = tmpArray;
                // The padded lifetime array is written back to the main file here, and to the
                // backup file in the fallback branch below; the stock array is not rewritten
                // during loading.
                ES2.Save(accumulateItemCountArray, MakeFileTag("accumulate_item_count"));
            }
        }
        else if (ES2.Exists(MakeFileTag_Backup("accumulate_item_count")))
        {
            accumulateItemCountArray = ES2.LoadArray<int>(MakeFileTag_Backup("accumulate_item_count"));
            if (accumulateItemCountArray.Length <= 8)
            {
                int[] tmpArray = new int[8];
                for (int i = 0; i < accumulateItemCountArray.Length; i++)
                    tmpArray[i] = accumulateItemCountArray[i];

                accumulateItemCountArray = tmpArray;
                ES2.Save(accumulateItemCountArray, MakeFileTag_Backup("accumulate_item_count"));
            }
        }
        else
        {
            // With no lifetime record in either file, it is seeded from the stock only when the
            // stock came from the main file; otherwise it starts at zeros. It is then saved so
            // later launches find it.
            accumulateItemCountArray = new int[8];
            if(ES2.Exists(MakeFileTag("item_equip_infomation")))
            {
                for (int i = 0; i < itemCountArray.Length; i++)
                    accumulateItemCountArray[i] = itemCountArray[i];
            }
            else
            {
                for (int i = 0; i < accumulateItemCountArray.Length; i++)
                    accumulateItemCountArray[i] = 0;
            }
            ES2.Save(accumulateItemCountArray, MakeFileTag("accumulate_item_count"));
        }
        if (ES2.Exists(MakeFileTag("yami_ticket_count")))
        {
            _ticket_count = ES2.Load<int>(MakeFileTag("yami_ticket_count"));
        }
        else if (ES2.Exists(MakeFileTag_Backup("yami_ticket_count")))
        {
            _ticket_count = ES2.Load<int>(MakeFileTag_Backup("yami_ticket_count"));
        }

        if (ES2.Exists(MakeFileTag("oreno_minato_click_level")))
        {
            minatoClickLevel = ES2.Load<int>(MakeFileTag("oreno_minato_click_level"));
        }
        else if (ES2.Exists(MakeFileTag_Backup("oreno_minato_click_level")))
        {
            minatoClickLevel = ES2.Load<int>(MakeFileTag_Backup("oreno_minato_click_level"));
        }

        // Read only from the main file; if that key is missing the value stays 0.
        if (ES2.Exists(MakeFileTag("stage_select_history")))
        {
            stage_select_history = ES2.Load<int>(MakeFileTag("stage_select_history"));              
        }

        if (ES2.Exists(MakeFileTag("user_level")))
        {
            userLevel = ES2.Load<int>(MakeFileTag("user_level"));
        }
        else if (ES2.Exists(MakeFileTag_Backup("user_level")))
        {
            userLevel = ES2.Load<int>(MakeFileTag_Backup("user_level"));
        }

        // This flag and the camera flag below are read only from the main file and default to
        // false.
        if (ES2.Exists(MakeFileTag("update_bonus_201")))
        {
            bUpdateBonus201 = ES2.Load<bool>(MakeFileTag("update_bonus_201"));
        }
        else
        {
            bUpdateBonus201 = false;
        }

        if (ES2.Exists(MakeFileTag("camera_update_notify_3")))
        {
            bCameraUpdateNotify = ES2.Load<bool>(MakeFileTag("camera_update_notify_3"));
        }
        else
        {
            bCameraUpdateNotify = false;
        }

        // When no time was saved, the current time is used and is not written until
        // SaveLatestKadaiTime is called.
        if (ES2.Exists(MakeFileTag("latest_kadai_time")))//かだい最終日時
        {
            long ticks = ES2.Load<long>(MakeFileTag("latest_kadai_time"));          
            lastKadaiGradeTime = new DateTime(ticks).ToLocalTime();
        }
        else
        {
            lastKadaiGradeTime = DateTime.UtcNow.ToLocalTime();
        }
        Debug.Log("datamanager load ok");
    }

    public bool IsCameraUpdateNotify()
    {
        return bCameraUpdateNotify;
    }

    /// <summary>
    /// Once set, the flag is saved as true, so IsCameraUpdateNotify returns true on every later
    /// launch.
    /// </summary>
    public void CameraUpdateNotifyDone()
    {
        bCameraUpdateNotify = true;
        ES2.Save(bCameraUpdateNotify, MakeFileTag("camera_update_notify_3"));
    }

    /// <summary>
    /// Saved to the main file at once; LoadData reads it back only from there.
    /// </summary>
    public void SetStageSelectHistory(int _stage)
    {
        stage_select_history = _stage;
        ES2.Save(stage_select_history, MakeFileTag("stage_select_history"));
    }

    public int GetStageSelectHistory()
    {
        return stage_select_history;
    }

    public bool IsUpdateBonus201()
    {
        return true;
    }

    public void UpdateBonus201Done()
    {
        bUpdateBonus201 = true;
        ES2.Save(bUpdateBonus201, MakeFileTag("update_bonus_201"));
    }

    /// <summary>
    /// Saved right away; LoadData falls back to the backup copy if the main key is missing.
    /// </summary>
    public void SetLevel(int _level)
    {
        userLevel = _level;
        ES2.Save(userLevel, MakeFileTag("user_level"));
    }

    public int GetLevel()
    {
        return userLevel;
    }

    /// <summary>
    /// Saved immediately; -1 is the value before any level is stored.
    /// </summary>
    public void SetMinatoClickLevel(int curLevel)
    {
        minatoClickLevel = curLevel;
        ES2.Save(minatoClickLevel, MakeFileTag("oreno_minato_click_level"));
    }

    public int GetMinatoClickLevel()
    {
        return minatoClickLevel;
    }

    /// <summary>
    /// No range check on adding; DecreaseTicket is the only place that clamps.
    /// </summary>
    public void AddTicket(int count)
    {
        _ticket_count += count;
        ES2.Save(_ticket_count, MakeFileTag("yami_ticket_count"));
    }

    public int GetTicketCount()
    {
        return _ticket_count;
    }

    /// <summary>
    /// As with coins, a result below zero is logged and set to 0 before saving.
    /// </summary>
    public void DecreaseTicket(int count)
    {
        _ticket_count -= count;
        if (_ticket_count < 0)
        {
            Debug.LogError("ticket is minus");
            _ticket_count = 0;
        }
        ES2.Save(_ticket_count, MakeFileTag("yami_ticket_count"));
    }

    /// <summary>
    /// Zeros the stock only in memory; it reaches the file with the next save of that array, e.g.
    /// AddItemCount, DecreaseItemCount or BackupData.
    /// </summary>
    public void TestReset()
    {
        for (int i = 0; i < itemCountArray.Length; i++)
        {
            itemCountArray[i] = 0;
        }
    }

    /// <summary>
    /// Lazily finds a DataManager already in the scene; failing that, it creates a GameObject with
    /// the component, whose Awake runs as it is added and loads the saved data before the instance
    /// is returned.
    /// </summary>
    public static DataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(DataManager)) as DataManager;
                if (_instance == null)
                {
                    GameObject managerPrefab = new GameObject("DataManager", typeof(DataManager));
                    _instance = managerPrefab.GetComponent<DataManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Checks the lifetime collection, not the current run.
    /// </summary>
    public bool IsCollectEi(EiObject.EI_INDEX index)
    {
        return total_collect_list.Contains((int)index);
    }

    /// <summary>
    /// A first-time index goes into the lifetime list and both new-collection lists, turns on the
    /// icon and saves the lifetime list. Every call, even for a known index, appends to the run
    /// list and saves it. SetNewCollectIcon must have been called before a first-time collection.
    /// </summary>
    public void NotifyCollectEi(EiObject ei)
    {
        if (!total_collect_list.Contains((int)ei.index))
        {
            total_collect_list.Add((int)ei.index);
            new_collectList.Add(ei.index);
            new_collectListInGame.Add(ei.index);
            collectNewIcon.SetActive(true);
            ES2.Save(total_collect_list, MakeFileTag("total_collect"));
        }
        cur_collect_list.Add((int)ei.index);
        ES2.Save(cur_collect_list, MakeFileTag("current_collect"));
    }

    public bool IsNewCollectEi(EiObject.EI_INDEX index)
    {
        return new_collectList.Contains(index);
    }
    
    /// <summary>
    /// True while any first-time entry is still unread.
    /// </summary>
    public bool IsNewCollectEi()
    {
        return new_collectList.Count > 0 ? true : false;
    }

    public bool IsNewCollectEiIngame(EiObject.EI_INDEX index)
    {
        return new_collectListInGame.Contains(index);
    }

    /// <summary>
    /// Removes the mark if present, then hides the icon whenever no marks remain, even if this
    /// index was not marked. Needs the icon set through SetNewCollectIcon.
    /// </summary>
    public void ReadNewCollectEi(EiObject.EI_INDEX _index)
    {
        if (new_collectList.Contains(_index))
        {
            new_collectList.Remove(_index);}
        if (new_collectList.Count == 0)
            collectNewIcon.SetActive(false);
    }

    public void SetNewCollectIcon(GameObject _ob)
    {
        collectNewIcon = _ob;
    }

    /// <summary>
    /// The plain int cast used as the stored key in the collection lists.
    /// </summary>
    public int ConvertEiIndexForCollect(EiObject.EI_INDEX _index)
    {
        return (int)_index;
    }

    /// <summary>
    /// Clears and refills the shared list; only STAGE_0 adds items, so every other stage gets an
    /// empty list.
    /// </summary>
    public List<CookItem.COOKITEM> GetStageItemList(BoatItem.BOAT_ITEM _stage)
    {
        stageItemList.Clear();
        switch (_stage)
        {
            case BoatItem.BOAT_ITEM.STAGE_0:
                stageItemList.Add(CookItem.COOKITEM.HORUMON_A);
                stageItemList.Add(CookItem.COOKITEM.MIZU_NOMASERU);
                stageItemList.Add(CookItem.COOKITEM.NADENADESURU);
                stageItemList.Add(CookItem.COOKITEM.HIPPATAKU);
                stageItemList.Add(CookItem.COOKITEM.KOUGATSEISASERU);
                stageItemList.Add(CookItem.COOKITEM.TOMODACHINI_DENWA);
                stageItemList.Add(CookItem.COOKITEM.SAIMINKAKE);
                break;
        }

        return stageItemList;
    }

    /// <summary>
    /// Refills stageEiList for the group, then counts the members found in the lifetime list, e.g.
    /// NEKOMUSI has 3 members, and 2 collected gives 2.
    /// </summary>
    public int GetCollectTypeCount(COLLECT_TYPE _zukanType)
    {
        GetColletTypeEiList(_zukanType);
        int collectCount = 0;
        foreach (EiObject.EI_INDEX index in stageEiList)
        {
            if (total_collect_list.Contains((int)index))
            {
                collectCount ++;
            }
        }
        return collectCount;
    }

    /// <summary>
    /// The first call is there to refill stageEiList; the count is then redone here. True only for
    /// a non-empty group whose members are all collected, so a group with no members returns false.
    /// </summary>
    public bool IsCollectTypeComplete(COLLECT_TYPE _zukanType)
    {
        GetCollectTypeCount(_zukanType);
        int collectCount = 0;
        foreach (EiObject.EI_INDEX index in stageEiList)
        {
            if (total_collect_list.Contains((int)index))
            {
                collectCount++;
            }
        }

        if (stageEiList.Count != 0 && stageEiList.Count == collectCount)
            return true;

        return false;
    }

    /// <summary>
    /// Each group's members are fixed here; a group with no case leaves the list empty.
    /// </summary>
    public List<EiObject.EI_INDEX> GetColletTypeEiList(COLLECT_TYPE _zukanType)
    {
        stageEiList.Clear();

        switch (_zukanType)
        {
            case COLLECT_TYPE.NEKOMUSI:
                stageEiList.Add(EiObject.EI_INDEX.NECOMUSI);
                stageEiList.Add(EiObject.EI_INDEX.HENNECOMUSI);
                stageEiList.Add(EiObject.EI_INDEX.NECOMUSIINZASUKAI); 
                break;
            case COLLECT_TYPE.MINONEKO_TOMODACHI:
                stageEiList.Add(EiObject.EI_INDEX.MINONECO);
                stageEiList.Add(EiObject.EI_INDEX.TERENECO);
                stageEiList.Add(EiObject.EI_INDEX.NECOSITYAKU);
                stageEiList.Add(EiObject.EI_INDEX.SUNECO);
                stageEiList.Add(EiObject.EI_INDEX.KURINECO);
                break;
            case COLLECT_TYPE.TORAMINONEKO_NAKAMA:
                stageEiList.Add(EiObject.EI_INDEX.TORAMINONECO);
                stageEiList.Add(EiObject.EI_INDEX.KIRENECO);
                stageEiList.Add(EiObject.EI_INDEX.TYOUTYONYAN);
                stageEiList.Add(EiObject.EI_INDEX.NECOKAMKIRI);
                stageEiList.Add(EiObject.EI_INDEX.NYAMAWASABI);
                break;
            case COLLECT_TYPE.NEKOMINO_NAKAMA:
                stageEiList.Add(EiObject.EI_INDEX.NEKOMIINO);
                stageEiList.Add(EiObject.EI_INDEX.BERUMIINO);
                stageEiList.Add(EiObject.EI_INDEX.NYATPURU);
                stageEiList.Add(EiObject.EI_INDEX.HAGESIOKPUNPUNNECO);
                stageEiList.Add(EiObject.EI_INDEX.NYASU);
                break;
            case COLLECT_TYPE.OTOMODACHI:
                stageEiList.Add(EiObject.EI_INDEX.NYANT);
                stageEiList.Add(EiObject.EI_INDEX.MIITONYAI);
                stageEiList.Add(EiObject.EI_INDEX.MAIDOKIN);
                stageEiList.Add(EiObject.EI_INDEX.NYANDAYS);
                break;
            case COLLECT_TYPE.SAIMIN_NAKAMA:
                stageEiList.Add(EiObject.EI_INDEX.NN);
                stageEiList.Add(EiObject.EI_INDEX.NENNECO);
                stageEiList.Add(EiObject.EI_INDEX.NECORESURA);
                break;
            case COLLECT_TYPE.MERUHEN_TOBIRA:
                stageEiList.Add(EiObject.EI_INDEX.TIIUN);
                stageEiList.Add(EiObject.EI_INDEX.NECOKABURI);
                stageEiList.Add(EiObject.EI_INDEX.HEBINECODANTYO);
                stageEiList.Add(EiObject.EI_INDEX.ROBONECON);
                break;
            case COLLECT_TYPE.IEDE:
                stageEiList.Add(EiObject.EI_INDEX.KAKIOKI);
                break;
        }


        return stageEiList;
    }

    /// <summary>
    /// Both getters return the live lists, so changes made by callers are included in the next save
    /// of that list.
    /// </summary>
    public List<int> GetCollectEiList()
    {
        return cur_collect_list;
    }

    public List<int> GetTotalCollectEiList()
    {
        return total_collect_list;
    }

    /// <summary>
    /// Clears the run list, run coins and run exp, saving each, plus the in-game new marks;
    /// lifetime totals, item counts and new_collectList are left as they are.
    /// </summary>
    public void Reset()
    {
        cur_collect_list.Clear();
        ES2.Save(cur_collect_list, MakeFileTag("current_collect"));

        current_user_coin = 0;
        ES2.Save(current_user_coin, MakeFileTag("current_gain_coin"));

        current_user_exp = 0;
        ES2.Save(current_user_exp, MakeFileTag("current_gain_exp"));

        new_collectListInGame.Clear();
    }
}
