/*
 * Lays out ei objects on pegs along one or two washing lines and tracks them in eiObjectList, with
 * the pegs kept in a separate list per line. The ei objects are either rolled fresh from a
 * per-stage appearance table or restored from a saved list. Other components call back in to swap
 * an ei for a changed, bad or musikui variant. Each swap instantiates the new prefab at the old
 * position, copies state with InheritEi and adds the result to the same list. ReleaseEi destroys
 * entries and calls GameManager.DryFinish once the list is empty. Clear resets the ei objects and
 * washing lines, while Reset destroys the pegs.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EiAppearTable
{
	public GameObject			prefab;
	/// <summary>
	/// Relative weights indexed by player level; RandomPickStageEi clamps a level past the end to
	/// the last entry, and the weights need not sum to any fixed total.
	/// </summary>
	public float[]				AppearProbablityTable;
};

[System.Serializable]
public class StageAppearTable
{
	public EiAppearTable[]		appearEi;
	/// <summary>
	/// Number of slots per washing line; with bDoubleLine the same count is placed again on the
	/// second line.
	/// </summary>
	public int					eiCount;
	public bool					bDoubleLine;
	/// <summary>
	/// Used for the first rareEiCount slots handed to DisposeEiObject, counted across both lines
	/// before any random pick.
	/// </summary>
	public GameObject			rareEiPrefab;
};

public class EiSpawnManager : MonoBehaviour 
{
	public GameObject			startPoint;
	public GameObject			endPoint;
	public GameObject			startPoint2;
	public GameObject			endPoint2;
	public GameObject			eiBoxPoint;
	public GameObject			eiBoxEntrancePoint;

	public GameObject			PegPrefab;
	public GameObject[]			washingLineObject;
	public int[]				eiChangeTimeTable;
	public float				lastEvolutionProb = 0.1f;
	public float				eiDropProbablity = 0.05f;	// 0.0 ~ 1.0 percent of ei drop
	/// <summary>
	/// ChangeBadEiObject doubles this in fine weather and multiplies it by the fly count plus one,
	/// then compares it against a 0..1000 roll scaled by 1000.
	/// </summary>
	public float				musikuiProbablity = 0.2f;	// 0.0 ~ 1.0 percent of musikui ei				

	public GameObject			badEiPrefab;
	public GameObject			musikuiPrefab;

	public StageAppearTable[]	stageInfomation;

	/// <summary>
	/// Holds every live ei, including replacements created by the Change methods; pegs are not
	/// stored here.
	/// </summary>
	List<GameObject>	eiObjectList;
	/// <summary>
	/// Peg objects only, so GetLineNumber, ReleasePeg and IsLastEiObject expect a peg rather than
	/// an ei.
	/// </summary>
	List<GameObject>	firstLineObjectList;
	List<GameObject>	secondLineObjectList;

	public EiChangeInfomation[]	shokuninEiChangeInfo;
	public EiChangeInfomation[]	tomodachiDenwaChangeInfo;
	public EiChangeInfomation[]	saiminKakeChangeInfo;

	/// <summary>
	/// Creates the lists that every other method uses, so no placement or lookup can run before
	/// this.
	/// </summary>
	void Start()
	{
		GameManager.Instance.SetEiSpawnManager(this);
		eiObjectList = new List<GameObject>();

		firstLineObjectList = new List<GameObject>();
		secondLineObjectList = new List<GameObject>();
	}

	void Update ()
	{
	}

	/// <summary>
	/// Weighted pick. Entry 0 receives whatever share the other entries leave out of 100, and
	/// entries 1 onward take their own GetProbablity values for the current level and weather. For
	/// example, if entries 1 and 2 give 10 and 5, entry 0 covers 0 to 85, entry 1 covers 85 to 95
	/// and entry 2 covers 95 to 100, so a roll of 90 picks entry 1. If the other entries sum past
	/// 100, an error is logged and false is returned. The old ei is left untouched; only the new
	/// one is created and listed.
	/// </summary>
	bool ChangeCustomEi(EiChangeInfomation[] changeInfoList, GameObject eiObject)
	{
		WeatherManager.WEATHER weather = GameManager.Instance.GetWeatherManager().GetWeather();
		int level = GameManager.Instance.GetExpManager().GetLevel();

		float evolutionProb = 0.0f;
		for(int i=1; i<changeInfoList.Length; ++i)
		{
			evolutionProb += changeInfoList[i].GetProbablity(level, weather);
		}

		// A sum above 100 would make entry 0's share negative, so the pick stops here instead.
		if(evolutionProb > 100.0f)
		{
			Debug.LogError("changeEiObject Error. please check Probablity.");
			return false;
		}

		float random = Random.Range(0.0f, 100.0f);
		float target = 0.0f;
		
		EiChangeInfomation changeInfo = null;
		for(int i=0; i<changeInfoList.Length; ++i)
		{
			if(i == 0)
			{
				target = 100.0f - evolutionProb;
			}
			else
			{
				target += changeInfoList[i].GetProbablity(level, weather);
			}
			
			if(target >= random)
			{
				changeInfo = changeInfoList[i];
				break;
			}
		}

		if(changeInfo != null)
		{
			// The new object takes over the old one's state through InheritEi with false, is bound
			// to this manager and fades in.
			GameObject newEiObject = GameObject.Instantiate(changeInfo.eiPrefab, eiObject.transform.position, Quaternion.identity) as GameObject;
			newEiObject.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), false);
			newEiObject.GetComponent<EiObject>().SetManager(this);
			newEiObject.GetComponent<EiObject>().FadeIn();
			eiObjectList.Add(newEiObject);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same pick and replacement as ChangeCustomEi, always drawing from shokuninEiChangeInfo.
	/// </summary>
	bool ChangeShokuninEi(GameObject eiObject)
	{
		WeatherManager.WEATHER weather = GameManager.Instance.GetWeatherManager().GetWeather();
		int level = GameManager.Instance.GetExpManager().GetLevel();
		
		float evolutionProb = 0.0f;
		for(int i=1; i<shokuninEiChangeInfo.Length; ++i)
		{
			evolutionProb += shokuninEiChangeInfo[i].GetProbablity(level, weather);
		}
		
		if(evolutionProb > 100.0f)
		{
			Debug.LogError("changeEiObject Error. please check Probablity.");
			return false;
		}
		
		float random = Random.Range(0.0f, 100.0f);
		float target = 0.0f;
		
		EiChangeInfomation changeInfo = null;
		for(int i=0; i<shokuninEiChangeInfo.Length; ++i)
		{
			if(i == 0)
			{
				target = 100.0f - evolutionProb;
			}
			else
			{
				target += shokuninEiChangeInfo[i].GetProbablity(level, weather);
			}
			
			if(target >= random)
			{
				changeInfo = shokuninEiChangeInfo[i];
				break;
			}
		}

		
		if(changeInfo != null)
		{
			GameObject newEiObject = GameObject.Instantiate(changeInfo.eiPrefab, eiObject.transform.position, Quaternion.identity) as GameObject;
			newEiObject.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), false);
			newEiObject.GetComponent<EiObject>().SetManager(this);
			newEiObject.GetComponent<EiObject>().FadeIn();
			eiObjectList.Add(newEiObject);
			return true;
		}
		return false;
	}

	/// <summary>
	/// On STAGE_0, a non-rare ei uses the tomodachiDenwa table while that item remains. Otherwise
	/// it uses the saiminKake table while that item remains. The item checks are made in this
	/// order, so the first wins when both remain. In every other case the ei's own eiChangeInfo
	/// table is used with the same pick as ChangeCustomEi.
	/// </summary>
	public bool ChangeEiObject(GameObject eiObject)
	{
		BoatItem.BOAT_ITEM stage = GameManager.Instance.GetStage();
		switch(stage)
		{
		case BoatItem.BOAT_ITEM.STAGE_0:
			if(DataManager.Instance.IsRemainItem(CookItem.COOKITEM.TOMODACHINI_DENWA) && eiObject.GetComponent<EiObject>().bRareEi == false)
			{
				return ChangeCustomEi(tomodachiDenwaChangeInfo, eiObject);
			}
			else if(DataManager.Instance.IsRemainItem(CookItem.COOKITEM.SAIMINKAKE) && eiObject.GetComponent<EiObject>().bRareEi == false)
			{
				return ChangeCustomEi(saiminKakeChangeInfo, eiObject);
			}
			break;
		default:
			break;
		}

		// Table carried by the ei being replaced, so each ei type defines its own outcomes.
		EiChangeInfomation[] changeInfoList = eiObject.GetComponent<EiObject>().eiChangeInfo;

		WeatherManager.WEATHER weather = GameManager.Instance.GetWeatherManager().GetWeather();
		int level = GameManager.Instance.GetExpManager().GetLevel();

		float evolutionProb = 0.0f;
		for(int i=1; i<changeInfoList.Length; ++i)
		{
			evolutionProb += changeInfoList[i].GetProbablity(level, weather);
		}

		if(evolutionProb > 100.0f)
		{
			Debug.LogError("changeEiObject Error. please check Probablity.");
			return false;
		}

		float random = Random.Range(0.0f, 100.0f);
		float target = 0.0f;
		
		EiChangeInfomation changeInfo = null;
		for(int i=0; i<changeInfoList.Length; ++i)
		{
			if(i == 0)
			{
				target = 100.0f - evolutionProb;
			}
			else
			{
				target += changeInfoList[i].GetProbablity(level, weather);
			}
			
			if(target >= random)
			{
				changeInfo = changeInfoList[i];
				break;
			}
		}
		
		if(changeInfo != null)
		{
			GameObject newEiObject = GameObject.Instantiate(changeInfo.eiPrefab, eiObject.transform.position, Quaternion.identity) as GameObject;
			newEiObject.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), false);
			newEiObject.GetComponent<EiObject>().SetManager(this);
			newEiObject.GetComponent<EiObject>().FadeIn();
			eiObjectList.Add(newEiObject);
			return true;
		}
		return false;
	}

	public List<GameObject> GetEiList()
	{
		return eiObjectList;
	}

	/// <summary>
	/// Collects every ei that has changed and has not fallen into the box, then plays the coin
	/// sound once, only if at least one was collected.
	/// </summary>
	public void AutoCollect()
	{
		bool bCollect = false;
		foreach(GameObject ob in eiObjectList)
		{
			EiObject eiObject = ob.GetComponent<EiObject>();
			if(eiObject.IsChangedEi() && !eiObject.IsFallInBox())
			{
				eiObject.CollectEi(true, Vector3.zero);
				bCollect	=	true;
			}
		}

		if(bCollect)
		{
			GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_GAIN_COIN);
		}

	}

	/// <summary>
	/// Forwards the flag to every listed ei.
	/// </summary>
	public void LookAtFallinBox(bool bEnable)
	{
		foreach(GameObject ob in eiObjectList)
		{
			EiObject eiObject = ob.GetComponent<EiObject>();

			eiObject.VirtualFallInBox(bEnable);
		}
	}
	
	/// <summary>
	/// True as soon as any listed ei reports it has changed; false on an empty list.
	/// </summary>
	public bool IsChangeEi()
	{
		foreach(GameObject ob in eiObjectList)
		{
			EiObject eiObject = ob.GetComponent<EiObject>();
			if(eiObject.IsChangedEi())
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Unconditional musikui replacement; InheritEi receives true here, unlike the weighted
	/// changes.
	/// </summary>
	public void ChangeMusikuiObject(GameObject eiObject)
	{
		GameObject newEiObject = GameObject.Instantiate(musikuiPrefab, eiObject.transform.position, Quaternion.identity) as GameObject;
		newEiObject.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), true);
		newEiObject.GetComponent<EiObject>().SetManager(this);
		newEiObject.GetComponent<EiObject>().FadeIn();
		eiObjectList.Add(newEiObject);
	}
	
	/// <summary>
	/// Random.Range(0, 1001) gives 0..1000. In fine weather with probability 0.2, it doubles to
	/// 0.4. With two flies, flyCount is 3, so the threshold is 1200 and a musikui is always chosen.
	/// With no flies, flyCount is 1, the threshold is 400, and the chance is about 40%.
	/// </summary>
	public void ChangeBadEiObject(GameObject eiObject)
	{
		int random = Random.Range(0, 1001);
		
		GameObject changeObject = badEiPrefab;


		int flyCount = GameManager.Instance.GetEnemySpawnManager().GetFlyCount()+1;
		float musikuiProbablity = this.musikuiProbablity;

		if(GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_FINE)
		{
			musikuiProbablity = this.musikuiProbablity *2;
		}

		// In rain or thunder the musikui branch is skipped, so badEiPrefab is always used.
		if(GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_RAIN
		 || GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_THUNDER)
			{
				// 비올때는 스포너 정지
			}
		else if(random < (1000.0f * musikuiProbablity*flyCount))
		{
			changeObject = musikuiPrefab;
		}
		
		GameObject newEiObject = GameObject.Instantiate(changeObject, eiObject.transform.position, Quaternion.identity) as GameObject;
		newEiObject.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), true);
		newEiObject.GetComponent<EiObject>().SetManager(this);
		newEiObject.GetComponent<EiObject>().FadeIn();
		eiObjectList.Add(newEiObject);
	}
	
	/// <summary>
	/// Stages outside STAGE_0..STAGE_4 fall back to stageInfomation[0]. The method clears the
	/// previous ei objects and places eiCount slots evenly between the start and end points. It
	/// also deducts rareEiCount tickets and saves continue data once everything is placed.
	/// </summary>
	public void DisposeEiObject(BoatItem.BOAT_ITEM item, int rareEiCount)
	{
		Debug.Log(item);
		StageAppearTable stageInfo = stageInfomation[0];
		switch(item)
		{
		case BoatItem.BOAT_ITEM.STAGE_0: stageInfo = stageInfomation[0]; break;
		case BoatItem.BOAT_ITEM.STAGE_1: stageInfo = stageInfomation[1]; break;
		case BoatItem.BOAT_ITEM.STAGE_2: stageInfo = stageInfomation[2]; break;
		case BoatItem.BOAT_ITEM.STAGE_3: stageInfo = stageInfomation[3]; break;
		case BoatItem.BOAT_ITEM.STAGE_4: stageInfo = stageInfomation[4]; break;
		}

		// Destroys listed ei objects and hides both washing lines; pegs from a previous layout are
		// only removed by Reset.
		Clear();

		int rareCount = 0;
		int curIndex = 0;
		// Splits the line into eiCount+1 gaps so no ei sits on an end point; eiCount 4 gives delta
		// 0.2 and slots at 0.2, 0.4, 0.6 and 0.8.
		float delta = 1.0f / (stageInfo.eiCount+1);
		for(int i=1; i<stageInfo.eiCount+1; ++i)
		{
			Vector3 eiPosition	= startPoint.transform.position*(1.0f-delta*i) + endPoint.transform.position*delta*i;
			// Each slot gets a slightly larger z so neighbouring pegs do not share the same depth.
			eiPosition.z		+= i * 0.1f;
			Vector3 pegPosition	= eiPosition;
			
			GameObject pegObject	=	GameObject.Instantiate(PegPrefab, eiPosition, Quaternion.identity) as GameObject;
			firstLineObjectList.Add(pegObject);
			
			GameObject eiObject = null;

			// rareCount carries over into the second line, so rare ei objects fill the earliest
			// slots across both lines.
			if(rareCount < rareEiCount)
			{
				eiObject = GameObject.Instantiate(stageInfo.rareEiPrefab, pegPosition, Quaternion.identity) as GameObject;
				rareCount ++;
			}
			else
			{
				eiObject = GameObject.Instantiate(RandomPickStageEi(stageInfo), pegPosition, Quaternion.identity) as GameObject;
			}
			// The ei becomes a child of its peg, then gets a local position 40 units below it with
			// the slot's z value.
			eiObject.transform.parent = pegObject.transform;
			eiObject.transform.localScale = Vector3.one;
			
			pegPosition = Vector3.down*40;
			pegPosition.z = eiPosition.z;
			eiObject.transform.localPosition = pegPosition;
			
			EiObject eiEiObject = eiObject.GetComponent<EiObject>();
			eiEiObject.ConnectPeg(pegObject);
			// curIndex runs on through the second line, giving each ei a distinct index from 0
			// upward.
			eiEiObject.SetIngameIndex(curIndex++);
			eiEiObject.SetManager(this);
			eiEiObject.DeterminChangeTime();
			
			eiObjectList.Add(eiObject);
		}

		// first washing object ani start
		washingLineObject[0].SetActive(true);

		// The second line reuses delta and eiCount from the first and adds 1 to z on top of the
		// per-slot offset.
		if(stageInfo.bDoubleLine)
		{
		for(int i=1; i<stageInfo.eiCount+1; ++i)
		{
			Vector3 eiPosition	= startPoint2.transform.position*(1.0f-delta*i) + endPoint2.transform.position*delta*i;
			eiPosition.z		+= i * 0.1f + 1;
			Vector3 pegPosition	= eiPosition;
			
			GameObject pegObject	=	GameObject.Instantiate(PegPrefab, eiPosition, Quaternion.identity) as GameObject;
			secondLineObjectList.Add(pegObject);

			GameObject eiObject = null;
			
			if(rareCount < rareEiCount)
			{
				eiObject = GameObject.Instantiate(stageInfo.rareEiPrefab, pegPosition, Quaternion.identity) as GameObject;
				rareCount ++;
			}
			else
			{
				eiObject = GameObject.Instantiate(RandomPickStageEi(stageInfo), pegPosition, Quaternion.identity) as GameObject;
			}
			eiObject.transform.parent = pegObject.transform;
			eiObject.transform.localScale = Vector3.one;
			
			pegPosition = Vector3.down*40;
			pegPosition.z = eiPosition.z;
			eiObject.transform.localPosition = pegPosition;
			
			EiObject eiEiObject = eiObject.GetComponent<EiObject>();
			eiEiObject.ConnectPeg(pegObject);
			eiEiObject.SetIngameIndex(curIndex++);
			eiEiObject.SetManager(this);
			eiEiObject.DeterminChangeTime();
			
			eiObjectList.Add(eiObject);
		}
		// second washing object ani start
		washingLineObject[1].SetActive(true);
		}

		// Runs after both lines are placed, so the saved continue data reflects the full layout.
		DataManager.Instance.DecreaseTicket(rareEiCount);
		ContinueManager.Instance.SaveAtGameStart();
	}

	/// <summary>
	/// Weighted random pick by level. With weights 3 and 1, total is 4; a target of 3.5 passes the
	/// first sum of 3 and stops at 4, giving the second prefab. With an empty appearEi, the method
	/// returns null.
	/// </summary>
	GameObject RandomPickStageEi(StageAppearTable stageinfo)
	{
		int level = GameManager.Instance.GetExpManager().GetLevel();

		float total = 0.0f;
		foreach(EiAppearTable table in stageinfo.appearEi)
		{
			int tableLevel = level;
			if(tableLevel >= table.AppearProbablityTable.Length)
			{
				tableLevel = table.AppearProbablityTable.Length-1;
			}
			
			total += table.AppearProbablityTable[tableLevel];
		}
		
		float target = Random.Range(0.0f, total);
		GameObject result = null;
		
		float sum = 0.0f;
		foreach(EiAppearTable table in stageinfo.appearEi)
		{			
			int tableLevel = level;
			if(tableLevel >= table.AppearProbablityTable.Length)
			{
				tableLevel = table.AppearProbablityTable.Length-1;
			}
			
			sum += table.AppearProbablityTable[tableLevel];
			if(target <= sum)
			{
				result = table.prefab;
				break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Restores a saved layout. The first half of the entries, rounded down, goes on line one and
	/// the rest on line two, so 7 entries split into 3 and 4. A peg is created for every entry, but
	/// hidden entries and entries with no prefab leave their peg empty while still advancing
	/// curIndex. SOZAI_C_KAODASI entries are rewritten to TOBIRANOKAGI_1 and marked changed before
	/// loading.
	/// </summary>
	public void DisposeEiObject(List<EiObjectParam> eiInfoList)
	{
		Clear();
		
		Debug.Log(eiInfoList.Count);
		int eiCount =	(int)(eiInfoList.Count * 0.5f);
		Debug.Log(eiCount);
		float delta	=	1.0f / (eiCount+1);
		int curIndex = 0;
		for(int i=1; i<eiCount+1; ++i)
		{
			Vector3 eiPosition	= startPoint.transform.position*(1.0f-delta*i) + endPoint.transform.position*delta*i;
			eiPosition.z		+= i * 0.1f;
			Vector3 pegPosition	= eiPosition;

			GameObject pegObject	=	GameObject.Instantiate(PegPrefab, eiPosition, Quaternion.identity) as GameObject;
			firstLineObjectList.Add(pegObject);

			GameObject eiObject = null;
			// Only shown entries are loaded; the saved index still advances so later entries keep
			// their positions in eiInfoList.
			if(eiInfoList[curIndex].bShow)
			{
				if(eiInfoList[curIndex].index == EiObject.EI_INDEX.SOZAI_C_KAODASI)
				{
					eiInfoList[curIndex].index = EiObject.EI_INDEX.TOBIRANOKAGI_1;
					eiInfoList[curIndex].bChanged = true;
				}
				Debug.Log(eiInfoList[curIndex].index);
				GameObject eiPrefab = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(eiInfoList[curIndex].index);
				if(eiPrefab == null)
				{
					Debug.Log(eiInfoList[curIndex].index);
					curIndex++;
					continue;
				}
				eiObject = GameObject.Instantiate(eiPrefab, pegPosition, Quaternion.identity) as GameObject;
				eiObject.transform.parent = pegObject.transform;
				eiObject.transform.localScale = Vector3.one;
				
				pegPosition = Vector3.down*40;
				pegPosition.z = eiPosition.z;
				eiObject.transform.localPosition = pegPosition;
				
				EiObject eiEiObject = eiObject.GetComponent<EiObject>();
				eiEiObject.ConnectPeg(pegObject);
				// KAKIOKI entries are flagged bad again, and SetContinueData restores the saved
				// timers and changed flag.
				if(eiInfoList[curIndex].index == EiObject.EI_INDEX.KAKIOKI)
				{
					eiEiObject.SetBadEi();
				}
				eiEiObject.SetContinueData(eiInfoList[curIndex].myChangeTimeSecond, eiInfoList[curIndex].changeBadEiTime, eiInfoList[curIndex].bChanged);
				
				eiEiObject.SetIngameIndex(curIndex++);
				eiEiObject.SetManager(this);
				
				eiObjectList.Add(eiObject);
				Debug.Log("ei load");
			}
			else
			{
				curIndex++;
				Debug.Log("hide");
			}
		}
		// first washing object ani start
		washingLineObject[0].SetActive(true);
		
		// Each first-line iteration advances curIndex exactly once, so this is the count of
		// entries left for line two.
		eiCount = eiInfoList.Count - curIndex;
		// second
		for(int i=1; i<eiCount+1; ++i)
		{
			Vector3 eiPosition	= startPoint2.transform.position*(1.0f-delta*i) + endPoint2.transform.position*delta*i;
			eiPosition.z		+= i * 0.1f;
			Vector3 pegPosition	= eiPosition;
			
			GameObject pegObject	=	GameObject.Instantiate(PegPrefab, eiPosition, Quaternion.identity) as GameObject;
			secondLineObjectList.Add(pegObject);
			
			GameObject eiObject = null;
			if(eiInfoList[curIndex].bShow)
			{
				GameObject eiPrefab = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(eiInfoList[curIndex].index);
				if(eiPrefab == null)
				{
					Debug.Log(eiInfoList[curIndex].index);
					++curIndex;
					continue;
				}
				eiObject = GameObject.Instantiate(eiPrefab, pegPosition, Quaternion.identity) as GameObject;
				eiObject.transform.parent = pegObject.transform;
				eiObject.transform.localScale = Vector3.one;

				pegPosition = Vector3.down*40;
				pegPosition.z = eiPosition.z;
				eiObject.transform.localPosition = pegPosition;

				
				EiObject eiEiObject = eiObject.GetComponent<EiObject>();
				eiEiObject.ConnectPeg(pegObject);
				eiEiObject.SetContinueData(eiInfoList[curIndex].myChangeTimeSecond, eiInfoList[curIndex].changeBadEiTime, eiInfoList[curIndex].bChanged);
				// On this line the index is assigned before curIndex is incremented, which matches
				// the post-increment used on line one.
				eiEiObject.SetIngameIndex(curIndex);
				eiEiObject.SetManager(this);
				if(eiInfoList[curIndex].index == EiObject.EI_INDEX.KAKIOKI)
				{
					eiEiObject.SetBadEi();
				}
				
				eiObjectList.Add(eiObject);
				++curIndex;
			}
			else
			{
				++curIndex;
			}

		}
		// second washing object ani start
		washingLineObject[1].SetActive(true);
		
		Debug.Log("continue ei Count: " + eiObjectList.Count);
		// If every saved entry was hidden or unresolved, the dry phase ends at once.
		if(eiObjectList.Count <= 0)
		{
			GameManager.Instance.DryFinish();
		}
	}



	/// <summary>
	/// Leaves firstLineObjectList and secondLineObjectList intact; call Reset to remove the pegs.
	/// </summary>
	public void Clear()
	{		
		foreach(GameObject ob in eiObjectList)
		{
			Destroy(ob);
		}
		
		foreach(GameObject ob in washingLineObject)
		{
			ob.SetActive(false);
		}
		
		eiObjectList.Clear();
	}

	/// <summary>
	/// Destroying a peg also destroys any ei parented under it, because Unity destroys child
	/// objects with their parent.
	/// </summary>
	public void Reset()
	{
		foreach(GameObject ob in firstLineObjectList)
		{
			Destroy(ob);
		}
		
		foreach(GameObject ob in secondLineObjectList)
		{
			Destroy(ob);
		}

		firstLineObjectList.Clear();
		secondLineObjectList.Clear();
	}

	public Vector3 GetRandomEiPosition()
	{
		// Unity's Random.Range(0, 0) returns 0, so computing the index before the emptiness check
		// is harmless; an empty list yields Vector3.zero.
		int index = Random.Range(0, eiObjectList.Count);
		if(eiObjectList.Count != 0)
		{
			return eiObjectList[index].transform.position;
		}

		return Vector3.zero;
	}
	
	public GameObject GetRandomEiObject()
	{
		int index = Random.Range(0, eiObjectList.Count);
		if(eiObjectList.Count != 0)
		{
			return eiObjectList[index];
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns 1 or 2 for a peg on that line and 0 for anything not tracked.
	/// </summary>
	public int GetLineNumber(GameObject _ob)
	{
		if(firstLineObjectList.Contains(_ob))	return 1;
		if(secondLineObjectList.Contains(_ob))	return 2;
		
		return 0;
	}

	/// <summary>
	/// Only removes the peg from its line list; destroying it is left to the caller.
	/// </summary>
	public void ReleasePeg(GameObject _ob)
	{
		if(firstLineObjectList.Contains(_ob))
		{
			firstLineObjectList.Remove(_ob);
		}
		
		if(secondLineObjectList.Contains(_ob))
		{
			secondLineObjectList.Remove(_ob);
		}
	}
	
	/// <summary>
	/// True when the given peg is the only one left on its line.
	/// </summary>
	public bool IsLastEiObject(GameObject _ob)
	{		
		if(firstLineObjectList.Contains(_ob) && firstLineObjectList.Count == 1) return true;
		if(secondLineObjectList.Contains(_ob) && secondLineObjectList.Count == 1) return true;
		
		return false;
	}

	/// <summary>
	/// When the last ei goes, both washing lines are hidden before DryFinish is called.
	/// </summary>
	public void ReleaseEi(GameObject removeOb)
	{
		eiObjectList.Remove(removeOb);
		Destroy(removeOb);
		
		if(eiObjectList.Count == 0)
		{
			foreach(GameObject ob in washingLineObject)
			{
				ob.SetActive(false);
			}
			Debug.Log("dryfinish");
			GameManager.Instance.DryFinish();
		}
	}

	public void RandomDropEi()
	{
		// Expects at least one listed ei; the drop statistic is counted only when the peg reports
		// that it actually dropped its child.
		int index = Random.Range(0, eiObjectList.Count);
		if(eiObjectList[index].GetComponent<EiObject>().GetParentPeg().GetComponent<PegObject>().DropChildEi())
		{
			StatisticsManager.Instance.AddDropEiCount();
		};
	}
}
