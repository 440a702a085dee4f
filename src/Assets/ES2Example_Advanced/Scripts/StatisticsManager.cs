/*
 * Keeps persistent play statistics (item counts per index, weather counts, coin totals, play
 * counts and a daily-play streak) in one component that lives across scenes. Awake calls Load,
 * which reads each value from the main save file under its own tag, falls back to the backup file,
 * and otherwise uses a zero default. Each Add or Check method changes one field and writes it to
 * the main file at once. Update rewrites most fields to the backup file every 90 seconds.
 * CheckDailyPlay, IsDailyPlay and DailyPlayFlagOff work together to decide whether today's reward
 * is still open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StatisticsManager : MonoBehaviour
{

	// ファイル名
	private const string FILE_NAME = "statistics.ei";
	/// <summary>
	/// Holds the same tags as the main file; Update writes it on a timer, and Load reads it only
	/// for a tag the main file lacks.
	/// </summary>
	private const string FILE_NAME_BACKUP = "statistics_backup.ei";
	/// <summary>
	/// Seconds of accumulated frame time between two BackupData calls.
	/// </summary>
	private const float BACKUP_TARGET_TIME = 90.0f;
	/// <summary>
	/// Cached by the Instance getter, which finds or creates the component on first use.
	/// </summary>
	private static StatisticsManager _instance;

	/// <summary>
	/// One counter per EI_INDEX value; Load pads it with zeros up to MAX_COUNT entries.
	/// </summary>
	private List<int> eiCountListByType;
	private int totalPlayCount;

	/// <summary>
	/// One counter per WEATHER value, sized WEATHER_MAX by Load.
	/// </summary>
	private int[] weatherAppearCountByType;
	private int  totalCoinCount;
	private int  maxGatherCoinCount;
	private int  totalDropEiCount;
	private int  screenShotCount;
	private int  socialPlayCount;
	private int killFlyObjectCount;

	private int uraFishingCount;

	/// <summary>
	/// Current streak; CheckDailyPlay adds one for a play on the following day and sets it to 0
	/// when the chain breaks.
	/// </summary>
	private int continuePlayCountByDay;
	private int maxContinuePlayCountByDay;
	/// <summary>
	/// Day number from TodayNumber on which the daily reward was last taken; IsDailyPlay compares
	/// it against today.
	/// </summary>
	private int dailyRewardDay;

	/// <summary>
	/// Saved and loaded as Ticks, so it comes back without a DateTimeKind.
	/// </summary>
	private DateTime lastPlayDateTime;
	/// <summary>
	/// Once true, CheckDailyPlay returns early until DailyPlayFlagOff clears it.
	/// </summary>
	private bool bDailyPlay;

	/// <summary>
	/// Frame time summed since the last backup; reset to 0 at each backup.
	/// </summary>
	private float curTime;

	/// <summary>
	/// The "?tag=" form lets one file hold many values, each read or written by its own tag name.
	/// </summary>
	public string MakeFileTag_Backup(string _tag)
	{
		return string.Format ("{0}?tag={1}", FILE_NAME_BACKUP, _tag);
	}

	public string MakeFileTag(string _tag)
	{
		return string.Format ("{0}?tag={1}", FILE_NAME, _tag);
	}

	/// <summary>
	/// Time.deltaTime is summed each frame, so backups follow play time, not wall-clock time.
	/// </summary>
	void Update()
	{
		curTime += Time.deltaTime;

		if (curTime > BACKUP_TARGET_TIME) {
			curTime = 0;

			BackupData ();

			Debug.Log ("statistic backup Data");
		}
	}

	/// <summary>
	/// Copies the in-memory values to the backup file. screenShotCount, bDailyPlay and
	/// dailyRewardDay are not written here, so Load reads daily_reward_day only from the main file.
	/// </summary>
	void BackupData()
	{
		ES2.Save (eiCountListByType, MakeFileTag_Backup ("ei_count_by_type"));
		ES2.Save (weatherAppearCountByType, MakeFileTag_Backup ("weather_count"));
		ES2.Save (totalDropEiCount, MakeFileTag_Backup ("total_drop_ei_count"));
		ES2.Save (totalPlayCount, MakeFileTag_Backup ("total_play_count"));
		ES2.Save (totalCoinCount, MakeFileTag_Backup ("total_coin_count"));
		ES2.Save (maxGatherCoinCount, MakeFileTag_Backup ("max_gather_coin_count"));
		ES2.Save (uraFishingCount, MakeFileTag_Backup ("ura_fishing_count"));
		ES2.Save (killFlyObjectCount, MakeFileTag_Backup ("kill_fly_count"));
		ES2.Save (continuePlayCountByDay, MakeFileTag_Backup ("continue_play_day"));
		ES2.Save (maxContinuePlayCountByDay, MakeFileTag_Backup ("max_continue_play_day"));
		ES2.Save (lastPlayDateTime.Ticks, MakeFileTag_Backup ("lastest_play_time"));
		ES2.Save (socialPlayCount, MakeFileTag_Backup ("social_play_count"));
	}

	/// <summary>
	/// The index is checked against the list size before the increment, so an index at or past the
	/// list size only logs an error. The whole list is saved after every increment.
	/// </summary>
	public void AddEiCount (EiObject.EI_INDEX index)
	{
		int idx = (int)index;

		if (eiCountListByType == null || eiCountListByType.Count <= idx) {
			Debug.LogError ("error. eicound Add. check static manager. eicoundByType");
			return;
		}

		eiCountListByType [idx]++;

		Debug.Log (string.Format ("{0} count : {1}", index.ToString (), eiCountListByType [idx]));
		GameManager.Instance.DebugText (string.Format ("{0} count : {1}", index.ToString (), eiCountListByType [idx]));

		ES2.Save (eiCountListByType, MakeFileTag ("ei_count_by_type"));
	}

	/// <summary>
	/// Returns 0 instead of throwing when the list is missing or too short.
	/// </summary>
	public int GetEiCount(EiObject.EI_INDEX index)
	{
		int idx = (int)index;

		if (eiCountListByType == null || eiCountListByType.Count <= idx) {
			Debug.LogError ("error. eicound Add. check static manager. eicoundByType");
			return 0;        
		}

		return eiCountListByType [idx];
	}

	/// <summary>
	/// The weather's integer value must be below the array length; there is no range check before
	/// the increment.
	/// </summary>
	public void AddWeatherPlayCount (WeatherManager.WEATHER weather)
	{
		weatherAppearCountByType [(int)weather]++;

		ES2.Save (weatherAppearCountByType, MakeFileTag ("weather_count"));

		Debug.Log (string.Format ("{0} weather count: {1}", weather, weatherAppearCountByType [(int)weather]));
		GameManager.Instance.DebugText (string.Format ("{0} weather count: {1}", weather, weatherAppearCountByType [(int)weather]));
	}

	public int GetWeatherPlayCount (WeatherManager.WEATHER type)
	{
		return weatherAppearCountByType [(int)type];
	}

	public void AddTotalPlayCount ()
	{
		totalPlayCount++;

		ES2.Save (totalPlayCount, MakeFileTag ("total_play_count"));

		Debug.Log (string.Format ("total play count: {0}", totalPlayCount));
		GameManager.Instance.DebugText (string.Format ("total play count: {0}", totalPlayCount));
	}

	public int GetTotalPlayCount ()
	{
		return totalPlayCount;
	}

	/// <summary>
	/// Adds the amount as given, so a negative coin lowers the total.
	/// </summary>
	public void AddTotalCoinCount (int coin)
	{
		totalCoinCount += coin;
		ES2.Save (totalCoinCount, MakeFileTag ("total_coin_count"));
	}

	/// <summary>
	/// Keeps a high-water mark of the user's current coin balance and saves only when a new maximum
	/// is reached.
	/// </summary>
	public void CheckMaxCoinGatherCount ()
	{
		if (maxGatherCoinCount < DataManager.Instance.GetUserCoin ()) {
			maxGatherCoinCount = DataManager.Instance.GetUserCoin ();

			ES2.Save (maxGatherCoinCount, MakeFileTag ("max_gather_coin_count"));
		}
	}

	public void AddUraFishingCount (int count)
	{
		uraFishingCount += count;

		ES2.Save (uraFishingCount, MakeFileTag ("ura_fishing_count"));

		Debug.Log (string.Format ("ura fishing count: {0}", uraFishingCount));
		GameManager.Instance.DebugText (string.Format ("ura fishing count: {0}", uraFishingCount));
	}

	public int GetUraFishingCount ()
	{
		return uraFishingCount;
	}

	public void AddKillFlyObjectCount ()
	{
		killFlyObjectCount++;

		ES2.Save (killFlyObjectCount, MakeFileTag ("kill_fly_count"));

		Debug.Log (string.Format ("fly kill count: {0}", killFlyObjectCount));
		GameManager.Instance.DebugText (string.Format ("fly kill count: {0}", killFlyObjectCount));
	}

	public int GetKillFlyObjectCount ()
	{
		return killFlyObjectCount;
	}

	public int GetMaxCoinGatherCount ()
	{
		return maxGatherCoinCount;
	}

	public int GetTotalCoinCount ()
	{
		return totalCoinCount;
	}

	public void AddDropEiCount ()
	{
		totalDropEiCount++;

		ES2.Save (totalDropEiCount, MakeFileTag ("total_drop_ei_count"));

		Debug.Log (string.Format ("drop count: {0}", totalDropEiCount));
		GameManager.Instance.DebugText (string.Format ("drop count: {0}", totalDropEiCount));
	}

	public int GetDropEiCount ()
	{
		return totalDropEiCount;
	}

	public int GetSocialCount ()
	{
		return socialPlayCount;
	}

	public void AddSocialCount ()
	{
		socialPlayCount++;
		ES2.Save (socialPlayCount, MakeFileTag ("social_play_count"));

		GameManager.Instance.DebugText (string.Format ("social upload count: {0}", socialPlayCount));
	}

	/// <summary>
	/// Runs Load in Awake, so the fields are filled before the first Update can write a backup.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad (this);

		Load ();
	}

	/// <summary>
	/// Each value is read from the main tag first, then from the backup tag; a value found in
	/// neither keeps its field default.
	/// </summary>
	void Load ()
	{
		Debug.Log ("statistic load");
		if (ES2.Exists (MakeFileTag ("ei_count_by_type"))) {
			eiCountListByType = ES2.LoadList<int> (MakeFileTag ("ei_count_by_type"));

			// Pads a shorter stored list, for example 5 stored entries with MAX_COUNT 7 gains two
			// zeros, so every EI_INDEX has a slot.
			if (eiCountListByType.Count != (int)EiObject.EI_INDEX.MAX_COUNT) {
				for (int i = eiCountListByType.Count; i < (int)EiObject.EI_INDEX.MAX_COUNT; i++) {
					eiCountListByType.Add (0);
				}
			}
		} else if (ES2.Exists (MakeFileTag_Backup ("ei_count_by_type"))) {
			eiCountListByType = ES2.LoadList<int> (MakeFileTag_Backup ("ei_count_by_type"));

			if (eiCountListByType.Count != (int)EiObject.EI_INDEX.MAX_COUNT) {
				for (int i = eiCountListByType.Count; i < (int)EiObject.EI_INDEX.MAX_COUNT; i++) {
					eiCountListByType.Add (0);
				}
			}            
		} else {
			eiCountListByType = new List<int> ();
			for (int i = 0; i < (int)EiObject.EI_INDEX.MAX_COUNT; i++) {
				eiCountListByType.Add (0);
			}
		}

		if (ES2.Exists (MakeFileTag ("weather_count"))) {
			weatherAppearCountByType = ES2.LoadArray<int> (MakeFileTag ("weather_count"));

			// A stored array no longer than WEATHER_MAX is copied into a new array of WEATHER_MAX
			// entries: stored [4,2,1] with WEATHER_MAX 5 becomes [4,2,1,0,0].
			if (weatherAppearCountByType.Length <= (int)WeatherManager.WEATHER.WEATHER_MAX) {
				int[] _arr = new int[(int)WeatherManager.WEATHER.WEATHER_MAX];
				for (int i = 0; i < _arr.Length; i++) {
					_arr [i] = 0;            
				}

				for (int i = 0; i < weatherAppearCountByType.Length; i++) {
					_arr [i] = weatherAppearCountByType [i];
				}

				weatherAppearCountByType = _arr;
				// The resized array is written back to the main tag, including when it was read
				// from the backup.
				ES2.Save (weatherAppearCountByType, MakeFileTag ("weather_count"));
			}
		} else if (ES2.Exists (MakeFileTag_Backup ("weather_count"))) {
			weatherAppearCountByType = ES2.LoadArray<int> (MakeFileTag_Backup ("weather_count"));

			if (weatherAppearCountByType.Length <= (int)WeatherManager.WEATHER.WEATHER_MAX) {
				int[] _arr = new int[(int)WeatherManager.WEATHER.WEATHER_MAX];
				for (int i = 0; i < _arr.Length; i++) {
					_arr [i] = 0;            
				}

				for (int i = 0; i < weatherAppearCountByType.Length; i++) {
					_arr [i] = weatherAppearCountByType [i];
				}

				weatherAppearCountByType = _arr;
				ES2.Save (weatherAppearCountByType, MakeFileTag ("weather_count"));
			}
		} else {
			weatherAppearCountByType = new int[(int)WeatherManager.WEATHER.WEATHER_MAX];
		}

		// The remaining integer counters follow the same pattern: main tag, else backup tag, else
		// left at 0.
		if (ES2.Exists (MakeFileTag ("total_drop_ei_count"))) {
			totalDropEiCount = ES2.Load<int> (MakeFileTag ("total_drop_ei_count"));

			Debug.Log (string.Format ("drop count: {0}", totalDropEiCount));
		} else if (ES2.Exists (MakeFileTag_Backup ("total_drop_ei_count"))) {
			totalDropEiCount = ES2.Load<int> (MakeFileTag_Backup ("total_drop_ei_count"));
			Debug.Log (string.Format ("drop count: {0}", totalDropEiCount));
		}

		if (ES2.Exists (MakeFileTag ("total_play_count"))) {
			totalPlayCount = ES2.Load<int> (MakeFileTag ("total_play_count"));

			Debug.Log (string.Format ("totalplay count: {0}", totalPlayCount));
		} else if (ES2.Exists (MakeFileTag_Backup ("total_play_count"))) {
			totalPlayCount = ES2.Load<int> (MakeFileTag_Backup ("total_play_count"));
		}

		if (ES2.Exists (MakeFileTag ("total_coin_count")) ) {
			totalCoinCount = ES2.Load<int> (MakeFileTag ("total_coin_count"));

			Debug.Log (string.Format ("total coin count: {0}", totalCoinCount));
		} else if (ES2.Exists (MakeFileTag_Backup ("total_coin_count")) ) {
			totalCoinCount = ES2.Load<int> (MakeFileTag_Backup ("total_coin_count"));
		}

		if (ES2.Exists (MakeFileTag ("max_gather_coin_count"))) {
			maxGatherCoinCount = ES2.Load<int> (MakeFileTag ("max_gather_coin_count"));

			Debug.Log (string.Format ("total max Gather Coin count: {0}", maxGatherCoinCount));
		} else if (ES2.Exists (MakeFileTag_Backup ("max_gather_coin_count")) ) {
			maxGatherCoinCount = ES2.Load<int> (MakeFileTag_Backup ("max_gather_coin_count"));
		}

		if (ES2.Exists (MakeFileTag ("ura_fishing_count"))) {
			uraFishingCount = ES2.Load<int> (MakeFileTag ("ura_fishing_count"));

			Debug.Log (string.Format ("yami ticket use Count: {0}", uraFishingCount));
		} else if (ES2.Exists (MakeFileTag_Backup ("ura_fishing_count"))) {
			uraFishingCount = ES2.Load<int> (MakeFileTag_Backup ("ura_fishing_count"));

		}

		if (ES2.Exists (MakeFileTag ("kill_fly_count"))) {
			killFlyObjectCount = ES2.Load<int> (MakeFileTag ("kill_fly_count"));

			Debug.Log (string.Format ("kill fly Count: {0}", killFlyObjectCount));
		} else if (ES2.Exists (MakeFileTag_Backup ("kill_fly_count"))) {
			killFlyObjectCount = ES2.Load<int> (MakeFileTag_Backup ("kill_fly_count"));
		}

		if (ES2.Exists (MakeFileTag ("continue_play_day"))) {
			continuePlayCountByDay = ES2.Load<int> (MakeFileTag ("continue_play_day"));
		} else if (ES2.Exists (MakeFileTag_Backup ("continue_play_day"))) {
			continuePlayCountByDay = ES2.Load<int> (MakeFileTag_Backup ("continue_play_day"));
		}

		if (ES2.Exists (MakeFileTag ("max_continue_play_day"))) {
			maxContinuePlayCountByDay = ES2.Load<int> (MakeFileTag ("max_continue_play_day"));
		} else if (ES2.Exists (MakeFileTag_Backup ("max_continue_play_day"))) {
			maxContinuePlayCountByDay = ES2.Load<int> (MakeFileTag_Backup ("max_continue_play_day"));
		}

		// On a first run there is no stamp, so the current UTC time is saved and the day counts as
		// a daily play without running CheckDailyPlay.
		if (ES2.Exists (MakeFileTag ("lastest_play_time"))) {
			CheckDailyPlay ();            
		} else {
			lastPlayDateTime = DateTime.UtcNow;
			ES2.Save (lastPlayDateTime.Ticks, MakeFileTag ("lastest_play_time"));
			bDailyPlay = true;
		}

		if (ES2.Exists (MakeFileTag ("social_play_count"))) {
			socialPlayCount = ES2.Load<int> (MakeFileTag ("social_play_count"));

			Debug.Log (string.Format ("social play count {0}", socialPlayCount));
		} else if (ES2.Exists (MakeFileTag_Backup ("social_play_count"))) {
			socialPlayCount = ES2.Load<int> (MakeFileTag_Backup ("social_play_count"));
		}

		// Read only from the main file; when absent it stays 0, so TodayNumber will differ from
		// it.
		if (ES2.Exists (MakeFileTag ("daily_reward_day"))) {
			dailyRewardDay = ES2.Load<int> (MakeFileTag ("daily_reward_day"));
		}
	}

	/// <summary>
	/// Updates the streak first. It then returns true only when GameManager reports verified time
	/// sync and the reward has not yet been taken on today's day number.
	/// </summary>
	public bool IsDailyPlay ()
	{

		CheckDailyPlay ();

		if (GameManager.Instance.IsVerifycationTimeSync ()) {
			if (TodayNumber () != dailyRewardDay) {
				return true;
			}
		}

		return false;

	}

	/// <summary>
	/// Compares the saved stamp with now and, when a new daily play is found, updates the streak
	/// and moves the stamp to now. The stamp therefore marks the first daily play, not the last
	/// session.
	/// </summary>
	void CheckDailyPlay ()
	{        
		if (bDailyPlay) {
			return;
		}

		Debug.Log ("check daily");

		if (ES2.Exists (MakeFileTag ("lastest_play_time"))) {
			long lastTicks = ES2.Load<long> (MakeFileTag ("lastest_play_time"));
			// new DateTime(ticks) yields Kind Unspecified, which ToLocalTime treats as UTC,
			// matching the UtcNow value that was saved.
			lastPlayDateTime = new DateTime (lastTicks);

			// Only the day of the month is compared, so stamp day 14 and today 14 match even a
			// month apart.
			int stampDay = lastPlayDateTime.ToLocalTime ().Day;
			int todayDay = DateTime.UtcNow.ToLocalTime ().Day;

			Debug.Log (stampDay);
			Debug.Log (todayDay);

			GameManager.Instance.DebugText (string.Format ("stampDay {0}", stampDay));
			GameManager.Instance.DebugText (string.Format ("today {0}", todayDay));

			TimeSpan elapsedTimeSpan = DateTime.UtcNow - lastPlayDateTime;

			int gapDay = Mathf.Abs (todayDay - stampDay);

			// Cases: a different day of month is a new daily play; the same day of month with at
			// least 3 full days elapsed also counts; otherwise it does not.
			if (stampDay != todayDay) {    
				bDailyPlay = true;
			} else if (gapDay == 0 && elapsedTimeSpan.TotalDays >= 3) {
				bDailyPlay = true;
			} else {
				bDailyPlay = false;
			}

			if (bDailyPlay) {
				bool _continue = false;
				// Stamp day 14 and today 15, 1.2 days elapsed: gapDay 1, so the streak grows.
				// Stamp day 14 and today 16: gapDay 2, so the streak resets to 0.
				if (gapDay == 1 && elapsedTimeSpan.TotalDays < 2) {
					_continue = true;
				} else if (gapDay >= 3 && elapsedTimeSpan.TotalDays < 2) {
					_continue = true;	
				}

				if (_continue) {
					continuePlayCountByDay++;
				} else {   
					continuePlayCountByDay = 0;             
				}

				lastPlayDateTime = DateTime.UtcNow;
				ES2.Save (lastPlayDateTime.Ticks, MakeFileTag ("lastest_play_time"));
				ES2.Save (continuePlayCountByDay, MakeFileTag ("continue_play_day"));

				// The maximum is raised and saved only when the current streak passes it.
				if (maxContinuePlayCountByDay < continuePlayCountByDay) {
					maxContinuePlayCountByDay = continuePlayCountByDay;
					ES2.Save (maxContinuePlayCountByDay, MakeFileTag ("max_continue_play_day"));
				}
			}

			Debug.Log (string.Format ("lastestplaytime {0}", lastPlayDateTime));
			Debug.Log (string.Format ("continue_play_day {0}", continuePlayCountByDay));
			Debug.Log (string.Format ("max_continue_play_day {0}", maxContinuePlayCountByDay));

			GameManager.Instance.DebugText ("==========Daily Check=============");
			GameManager.Instance.DebugText (string.Format ("stamp Time {0}", lastPlayDateTime.ToLocalTime()));
			GameManager.Instance.DebugText (string.Format ("continue_play_day {0}", continuePlayCountByDay));
			GameManager.Instance.DebugText (string.Format ("max_continue_play_day {0}", maxContinuePlayCountByDay));

		}
	}

	/// <summary>
	/// Clears the flag so the next CheckDailyPlay checks again, and saves today's day number so
	/// IsDailyPlay returns false for the rest of the local day.
	/// </summary>
	public void DailyPlayFlagOff ()
	{
		bDailyPlay = false;
		dailyRewardDay = TodayNumber ();
		ES2.Save (dailyRewardDay, MakeFileTag ("daily_reward_day"));
	}

	// 報酬日として保存・比較する今日（日付の通し日数）
	int TodayNumber ()
	{
		// Date.Ticks divided by TicksPerDay counts whole local days since DateTime.MinValue, so
		// the time of day is dropped and two days in a row differ by exactly 1.
		return (int)(DateTime.UtcNow.ToLocalTime ().Date.Ticks / TimeSpan.TicksPerDay);
	}

	public int GetContinuePlayDayCount ()
	{
		return continuePlayCountByDay;
	}

	public int GetMaxCountinuePlayDayCount ()
	{
		return maxContinuePlayCountByDay;
	}

	// static -------------------------------- //

	public static StatisticsManager Instance
	{
		// Uses the cached instance, else the one found in the scene, else creates a new
		// GameObject. Awake runs on creation, so the returned component is already loaded.
		get
		{
			if (_instance == null)
			{

				_instance = (StatisticsManager)FindObjectOfType (typeof(StatisticsManager));

				if (_instance == null) {
					_instance = new GameObject ("StatisticsManager", typeof(StatisticsManager)).GetComponent<StatisticsManager> ();
				}
			}
			return _instance;
		}
	}


}
