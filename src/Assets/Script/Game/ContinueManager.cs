/*
 * Saves the hanging eis of a round through ES2 so that a relaunched game can continue it, keeping
 * one EiObjectParam per in-game slot. SaveAtGameStart makes a slot for each spawned ei and stores
 * stage and weather. SaveCurrent then fills the slots from the eis still hanging, and Write stores
 * each field as its own list under a tag of one file. The save is refreshed when the app pauses or
 * quits during a round. Clear writes empty lists, and Load turns the lists back into slots for
 * GameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContinueManager : MonoBehaviour
{
	private const string MYFILE_NAME = "continue.ei";
	private static ContinueManager _instance;

	/// <summary>
	/// SaveCurrent indexes this list by GetIngameIndex, so it must already hold a slot for each ei
	/// in the spawn list.
	/// </summary>
	private List<EiObjectParam> eiParamList = new List<EiObjectParam>();

	/// <summary>
	/// Every value shares one file under its own tag; MakeFileTag("stage") gives
	/// "continue.ei?tag=stage".
	/// </summary>
	public string MakeFileTag(string _tag)
	{
		return string.Format("{0}?tag={1}", MYFILE_NAME, _tag);
	}

	// 干し始めの並びを保存
	public void SaveAtGameStart()
	{
		// A fresh list with one blank slot per spawned ei, which SaveCurrent fills.
		eiParamList = new List<EiObjectParam>();
		foreach (GameObject ob in GameManager.Instance.GetEiSpawnManager().GetEiList())
		{
			eiParamList.Add(new EiObjectParam());
		}
		ES2.Save((int)GameManager.Instance.GetStage(), MakeFileTag("stage"));
		ES2.Save((int)GameManager.Instance.GetWeatherManager().GetWeather(), MakeFileTag("weather"));
		// Stage and weather are written only here, once per round; later saves rewrite just the ei
		// lists.
		SaveCurrent();
	}

	// 今ラインにいる猫で保存しなおす（回収・落下した猫は非表示、チェンジした猫は新しい猫）
	void SaveCurrent()
	{
		// Every slot starts hidden, so a slot whose ei fell into the box, is fading out or lost
		// its HingeJoint stays hidden in the save.
		foreach (EiObjectParam param in eiParamList)
		{
			param.bShow = false;
		}
		foreach (GameObject ob in GameManager.Instance.GetEiSpawnManager().GetEiList())
		{
			EiObject ei = ob.GetComponent<EiObject>();
			if (ei.IsFallInBox() || ei.IsFadeOut() || ob.GetComponent<HingeJoint>() == null)
				continue;
			EiObjectParam param = eiParamList[ei.GetIngameIndex()];
			param.index = ei.index;
			param.bShow = true;
			param.myChangeTimeSecond = ei.GetChangeTimeSecond();
			param.changeBadEiTime = ei.GetChangeBadTime();
			param.bChanged = ei.IsChangedEi();
		}
		Write();
	}

	void Write()
	{
		// All five lists are built in one pass, so entry i of each belongs to slot i.
		List<int> indexList = new List<int>();
		List<bool> showList = new List<bool>();
		List<int> changeTimeList = new List<int>();
		List<float> badTimeList = new List<float>();
		List<bool> changedList = new List<bool>();
		foreach (EiObjectParam param in eiParamList)
		{
			indexList.Add((int)param.index);
			showList.Add(param.bShow);
			changeTimeList.Add(param.myChangeTimeSecond);
			badTimeList.Add(param.changeBadEiTime);
			changedList.Add(param.bChanged);
		}
		ES2.Save(indexList, MakeFileTag("ei_index"));
		ES2.Save(showList, MakeFileTag("ei_show"));
		ES2.Save(changeTimeList, MakeFileTag("ei_change_time"));
		ES2.Save(badTimeList, MakeFileTag("ei_bad_time"));
		ES2.Save(changedList, MakeFileTag("ei_changed"));
		Debug.Log("continue save : " + eiParamList.Count);
	}

	// 保存した並び（干していなければ空）
	public List<EiObjectParam> Load()
	{
		eiParamList = new List<EiObjectParam>();
		// A missing ei_index tag means nothing was saved. After Clear the tag holds an empty list
		// instead, so either way the result is empty.
		if (!ES2.Exists(MakeFileTag("ei_index")))
			return eiParamList;

		List<int> indexList = ES2.LoadList<int>(MakeFileTag("ei_index"));
		List<bool> showList = ES2.LoadList<bool>(MakeFileTag("ei_show"));
		List<int> changeTimeList = ES2.LoadList<int>(MakeFileTag("ei_change_time"));
		List<float> badTimeList = ES2.LoadList<float>(MakeFileTag("ei_bad_time"));
		List<bool> changedList = ES2.LoadList<bool>(MakeFileTag("ei_changed"));
		// Reads the other four lists at the same i, relying on Write having given them all one
		// length.
		for (int i = 0; i < indexList.Count; i++)
		{
			EiObjectParam param = new EiObjectParam();
			param.index = (EiObject.EI_INDEX)indexList[i];
			param.bShow = showList[i];
			param.myChangeTimeSecond = changeTimeList[i];
			param.changeBadEiTime = badTimeList[i];
			param.bChanged = changedList[i];
			eiParamList.Add(param);
		}
		return eiParamList;
	}

	public BoatItem.BOAT_ITEM GetStage()
	{
		// ES2.Load throws when the file or the tag is missing, so this needs a prior
		// SaveAtGameStart.
		return (BoatItem.BOAT_ITEM)ES2.Load<int>(MakeFileTag("stage"));
	}

	public WeatherManager.WEATHER GetWeather()
	{
		return (WeatherManager.WEATHER)ES2.Load<int>(MakeFileTag("weather"));
	}

	public void Clear()
	{
		// Writes empty lists instead of deleting them, so Load returns empty and SaveRound stops
		// saving.
		eiParamList.Clear();
		Write();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Saves only when the app goes into the background, not when it resumes.
		if (pauseStatus)
		{
			SaveRound();
		}
	}

	void OnApplicationQuit()
	{
		SaveRound();
	}

	void SaveRound()
	{
		// Skips when no round was set up or loaded, or when the round has ended.
		if (eiParamList.Count > 0 && GameManager.Instance.IsDryStart())
		{
			SaveCurrent();
		}
	}

	public static ContinueManager Instance
	{
		get
		{
			if (_instance == null)
			{
				// Reuses a ContinueManager already in the scene, else creates a GameObject
				// carrying one.
				_instance = FindObjectOfType(typeof(ContinueManager)) as ContinueManager;
				if (_instance == null)
				{
					GameObject managerPrefab = new GameObject("ContinueManager", typeof(ContinueManager));
					_instance = managerPrefab.GetComponent<ContinueManager>();
				}
			}
			return _instance;
		}
	}
}
