/*
 * A persistent singleton that other scripts register with through Set methods and read through Get
 * methods, and that drives a drying round. Registering the EiSpawnManager starts a coroutine that,
 * a frame later, either restores a saved round from ContinueManager or shows the start screen.
 * StartFishing begins a round from the stage given to SetStage. DryFinish ends the round, clears
 * the continue save and shows the result panel. Both go through SetDryStart, which switches the
 * start, in-game and shop UI. The class also checks a web time once, takes screenshots and calls
 * Android plugin methods.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	private static GameManager _instance;

	TimeManager timeManager;
	public bool bShowPopupAd = false;

	UiPanelManager uiPanelManager;
	SoundManager soundManager;
	WeatherManager weatherManager;
	ExpManager expManager;
	Camera mainCamera;
	EiPrefabsManager eiPrefabsManager;
	EiSpawnManager eiSpawnManager;
	EnemySpawnManager enemySpawnManager;
	EiTextureManager eiTextureManager;
	UISpawnManager uiSpawnManager;
	wwwTime wwwtime;
	FingerBox fingerBox;
	MainPanel mainPanel;
	InGamePanel ingamePanel;
	StartPanel startPanel;
	ShopButton shopButton;
	ResultPanel resultPanel;
	LevelupPanel levelUpPanel;
	MissionPanel missionPanel;
	PopupMessagePanel popupMessagePanel;
	SelectBoatPanel selectBoatPanel;
	SelectDryItemPanel selectDryItemPanel;
	UIPanelChecker uiPanelChecker;

	BoatItem.BOAT_ITEM stage;
	int rareEiCount;
	bool bDryStart = false;
	bool bTimeAnswered = false;
	bool bTimeSync = false;

	void Awake()
	{
		// Keeps this manager's GameObject alive across scene loads.
		DontDestroyOnLoad(this);
	}

	// タイトルで登録されたwwwTimeに時刻を問い合わせる
	void Start()
	{
		// Without a registered wwwTime no query is made, and IsVerifycationTimeSync stays false.
		if (wwwtime != null)
			wwwtime.GetTime(OnWebTime);
	}

	// EiSpawnManagerの登録から1フレーム待ってから、干している途中なら並べなおす
	IEnumerator CheckContinue()
	{
		yield return null;

		// A round already begun by StartFishing is kept, and the save is not loaded.
		if (bDryStart)
			yield break;

		List<EiObjectParam> eiList = ContinueManager.Instance.Load();
		// Empty means there is no saved round, or the round was cleared by DryFinish; the start
		// screen is shown.
		if (eiList.Count == 0)
		{
			SetDryStart(false);
			yield break;
		}

		Debug.Log("continue dry");
		// Restores stage and weather from the save before the UI switch and the ei layout, in the
		// same order StartFishing uses with fresh values.
		stage = ContinueManager.Instance.GetStage();
		weatherManager.SetWeather(ContinueManager.Instance.GetWeather());
		weatherManager.EnvironmentSoundStart();
		SetDryStart(true);
		eiSpawnManager.DisposeEiObject(eiList);
	}

	void OnWebTime(bool bSuc, DateTime dt)
	{
		// Only the first answer counts; later callbacks are ignored.
		if (bTimeAnswered)
			return;

		bTimeAnswered = true;
		// Synced only when the query succeeded and the server time, in local time, falls on
		// today's local date; a server date of yesterday gives false.
		bTimeSync = bSuc && dt.ToLocalTime().Date == DateTime.Now.Date;
		Debug.Log("time sync : " + bTimeSync);
	}

	public bool IsVerifycationTimeSync()
	{
		return bTimeSync;
	}

	public void SetStage(BoatItem.BOAT_ITEM _stage, int _rareEiCount)
	{
		stage = _stage;
		rareEiCount = _rareEiCount;
	}

	public BoatItem.BOAT_ITEM GetStage()
	{
		return stage;
	}

	public bool IsDryStart()
	{
		return bDryStart;
	}

	void SetDryStart(bool bStart)
	{
		bDryStart = bStart;
		// Each UI part may be unregistered, so each is null-checked. While drying, the start panel
		// hides and the in-game panel shows.
		if (shopButton != null)
			shopButton.ChangeIcon(!bStart);
		if (startPanel != null)
			startPanel.gameObject.SetActive(!bStart);
		if (ingamePanel != null)
			ingamePanel.gameObject.SetActive(bStart);
	}

	public void StartFishing()
	{
		Debug.Log("start fishing : " + stage);
		// The order matters: data is reset and the UTC start time that TimeManager measures from
		// is stored before the eis are laid out. SetStage must have run so that stage and
		// rareEiCount are set.
		DataManager.Instance.Reset();
		DataManager.Instance.SetStartDryTime(DateTime.UtcNow);
		// Weather is chosen from the stage number.
		weatherManager.DetermineWeater((int)stage);
		weatherManager.EnvironmentSoundStart();
		SetDryStart(true);
		eiSpawnManager.DisposeEiObject(stage, rareEiCount);
		StatisticsManager.Instance.AddTotalPlayCount();
		uiPanelManager.PopupPanel(UiPanelManager.UI_PANEL.START_DRYPANEL);
	}

	public void DryFinish()
	{
		Debug.Log("dry finish");
		weatherManager.EnvironmentSoundStop();
		enemySpawnManager.Reset();
		eiSpawnManager.Reset();
		DataManager.Instance.DecreaseItemCount();
		MissionManager.Instance.CheckMissionComplete();
		// Clearing the save makes a relaunch after this find an empty list and show the start
		// screen.
		ContinueManager.Instance.Clear();
		SetDryStart(false);

		GameObject panel = uiPanelManager.PopupPanel(UiPanelManager.UI_PANEL.RESULT);
		ResultPanel result = panel.GetComponent<ResultPanel>();
		// The result reads DataManager after the item count was decreased and missions were
		// checked.
		result.SetResult(DataManager.Instance.GetCollectEiList(), DataManager.Instance.GetCurrentUserExp(), DataManager.Instance.GetCurrentUserCoin());
		result.ShowPanel();
	}

	public void DebugText(string text)
	{
		Debug.Log(text);
		if (uiSpawnManager != null)
			uiSpawnManager.FlowTextSpawn(text);
	}

	public void HideIngameUI()
	{
		if (mainPanel != null)
			mainPanel.gameObject.SetActive(false);
		if (ingamePanel != null)
			ingamePanel.gameObject.SetActive(false);
	}

	public void ShowIngameUI()
	{
		if (mainPanel != null)
			mainPanel.gameObject.SetActive(true);
		if (ingamePanel != null)
			ingamePanel.gameObject.SetActive(bDryStart);
	}

	public void CaptureScreenShot()
	{
		StartCoroutine(ReadScreen());
	}

	// 描画が終わった画面を読み込んでからスクリーンショットのパネルに渡す
	IEnumerator ReadScreen()
	{
		// ReadPixels needs the finished frame, hence the wait for the end of the frame.
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		// Apply uploads the read pixels so the texture can be shown.
		texture.Apply();
		GameObject panel = uiPanelManager.PopupPanel(UiPanelManager.UI_PANEL.SCREENSHOTPANEL);
		panel.GetComponent<ScreenShotPanel>().SetContent(texture);
	}

	void CallFluct(string method)
	{
		// Android only: calls the named static method of a Java plugin class, passing the current
		// activity.
		AndroidJavaClass plugin = new AndroidJavaClass("jp.fluct.unity.FluctPlugin");
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		plugin.CallStatic(method, activity);
		Debug.Log("fluct " + method);
	}

	public void ShowFluctBanner()
	{
		CallFluct("showBanner");
	}

	public void HideFluctBanner()
	{
		CallFluct("hideBanner");
	}

	public void ShowFluctIcon()
	{
		CallFluct("showIcon");
	}

	public void HideFluctIcon()
	{
		CallFluct("hideIcon");
	}

	// 保存した写真をギャラリーに出す
	public void RefreshGallery()
	{
		AndroidJavaClass scanner = new AndroidJavaClass("android.media.MediaScannerConnection");
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Asks the Android media scanner to scan DCIM/Camera, reached four directories up from
		// persistentDataPath; the two nulls pass no MIME types and no callback.
		scanner.CallStatic("scanFile", activity, new string[] { Application.persistentDataPath + "/../../../../DCIM/Camera/" }, null, null);
	}

	public TimeManager GetTimeManager()
	{
		// Finds an existing TimeManager once, else adds one to this object, then caches it.
		if (timeManager == null)
		{
			timeManager = FindObjectOfType(typeof(TimeManager)) as TimeManager;
			if (timeManager == null)
				timeManager = gameObject.AddComponent<TimeManager>();
		}
		return timeManager;
	}

	public void SetUiPanelManager(UiPanelManager _manager)
	{
		uiPanelManager = _manager;
	}

	public UiPanelManager GetUiPanelManager()
	{
		return uiPanelManager;
	}

	public void SetSoundManager(SoundManager _manager)
	{
		soundManager = _manager;
	}

	public SoundManager GetSoundManager()
	{
		return soundManager;
	}

	public void SetWeatherManager(WeatherManager _manager)
	{
		weatherManager = _manager;
	}

	public WeatherManager GetWeatherManager()
	{
		return weatherManager;
	}

	public void SetExpManager(ExpManager _manager)
	{
		expManager = _manager;
	}

	public ExpManager GetExpManager()
	{
		return expManager;
	}

	public void SetMainCamera(Camera _camera)
	{
		mainCamera = _camera;
	}

	public Camera GetMainCamera()
	{
		return mainCamera;
	}

	public void SetEiPrefabsManager(EiPrefabsManager _manager)
	{
		eiPrefabsManager = _manager;
	}

	public EiPrefabsManager GetEiPrefabsManager()
	{
		return eiPrefabsManager;
	}

	public void SetEiSpawnManager(EiSpawnManager _manager)
	{
		eiSpawnManager = _manager;
		// Registering the spawn manager is what triggers the continue check.
		StartCoroutine(CheckContinue());
	}

	public EiSpawnManager GetEiSpawnManager()
	{
		return eiSpawnManager;
	}

	public void SetEnemySpawnManager(EnemySpawnManager _manager)
	{
		enemySpawnManager = _manager;
	}

	public EnemySpawnManager GetEnemySpawnManager()
	{
		return enemySpawnManager;
	}

	public void SetEiTextureManager(EiTextureManager _manager)
	{
		eiTextureManager = _manager;
	}

	public EiTextureManager GetEiTextureManager()
	{
		return eiTextureManager;
	}

	public void SetUISpawnManager(UISpawnManager _manager)
	{
		uiSpawnManager = _manager;
	}

	public void SetWwwTime(wwwTime _time)
	{
		wwwtime = _time;
	}

	public void SetFingerBox(FingerBox _box)
	{
		fingerBox = _box;
	}

	public void SetMainPanel(MainPanel _panel)
	{
		mainPanel = _panel;
	}

	public void SetIngamePanel(InGamePanel _panel)
	{
		ingamePanel = _panel;
	}

	public void SetStartPanel(StartPanel _panel)
	{
		startPanel = _panel;
	}

	public void SetShopButton(ShopButton _button)
	{
		shopButton = _button;
	}

	public void SetResultPanel(ResultPanel _panel)
	{
		resultPanel = _panel;
	}

	public void SetLevelUpPanel(LevelupPanel _panel)
	{
		levelUpPanel = _panel;
	}

	public void SetMissionPanel(MissionPanel _panel)
	{
		missionPanel = _panel;
	}

	public void SetPopupMessagePanel(PopupMessagePanel _panel)
	{
		popupMessagePanel = _panel;
	}

	public void SetSelectBoatPanel(SelectBoatPanel _panel)
	{
		selectBoatPanel = _panel;
	}

	public void SetSelectDryItemPanel(SelectDryItemPanel _panel)
	{
		selectDryItemPanel = _panel;
	}

	public void SetUIPanelChecker(UIPanelChecker _checker)
	{
		uiPanelChecker = _checker;
	}

	public static GameManager Instance
	{
		get
		{
			// Lazily reuses a GameManager already in the scene or creates one.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
				if (_instance == null)
				{
					GameObject managerPrefab = new GameObject("GameManager", typeof(GameManager));
					_instance = managerPrefab.GetComponent<GameManager>();
				}
			}
			return _instance;
		}
	}
}
