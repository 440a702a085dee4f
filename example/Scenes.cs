// Unity's part: the scenes and Resources panels that the game loads, built as their scene and prefab files would be
// (only the objects and fields that the scripts look up; art blank). Screen 640x1136, camera at 0,0:
// world = screen - (320, 568).
using System;
using UnityEngine;

/// <summary>
/// Each builder wires references between the components it creates before calling Build.Activate or
/// Build.Prefab, so that the scripts' Awake already sees those fields.
/// </summary>
public static class Scenes
{
	// the builders for Application.LoadLevel and the panels for Resources.Load
	public static void Register()
	{
		// A scene is registered as a method, not as built objects, so each Application.LoadLevel
		// of a name runs its builder again and gets a fresh set of roots.
		Host.RegisterScene("titleScene", TitleScene);
		Host.RegisterScene("mainScene_new", MainScene);
		// Each panel is built once, here, and marked as a prefab. Every Resources.Load of its path
		// then yields that one object, and Instantiate makes the running copies.
		Host.RegisterResource("Panel/HelpPanel", HelpPanelPrefab());
		Host.RegisterResource("Panel/LevelUpPanel", LevelUpPanelPrefab());
		Host.RegisterResource("Panel/PopupMessagePanel", PopupMessagePanelPrefab());
		Host.RegisterResource("Panel/YamiTicketAnimationPanel", YamiTicketAnimationPanelPrefab());
		Host.RegisterResource("Panel/YamiTicketPanel", YamiTicketPanelPrefab());
		Host.RegisterResource("Panel/ResultPanel", ResultPanelPrefab());
		Host.RegisterResource("Panel/StartDryPanel", StartDryPanelPrefab());
		Host.RegisterResource("Panel/MissionPanel", MissionPanelPrefab());
		Host.RegisterResource("Panel/KadaiPanel", KadaiPanelPrefab());
		Host.RegisterResource("Panel/CollectPanel", CollectPanelPrefab());
		Host.RegisterResource("Panel/CameraDescPanel", CameraDescPanelPrefab());
		Host.RegisterResource("Panel/ScreenShotPanel_default", ScreenShotPanelPrefab());
		Host.RegisterResource("Panel/WaitPanel", WaitPanelPrefab());
		// One blank texture for each ei name, registered under the character path. These are the
		// same names EiTextureManager gets as its textureNameList in MainScene.
		foreach (string ei in EiNames()) Host.RegisterResource("Minoneco/Character/" + ei, Build.Asset<Texture>(ei));
		// Item textures skip NONE (see ItemNames), so the list starts at the first real item.
		foreach (string item in ItemNames()) Host.RegisterResource("Minoneco/Item/" + item, Build.Asset<Texture>(item));
	}

	// the first scene: StartScene loads "titleScene" in its Start
	public static void FirstScene()
	{
		// The only root in the first scene. Activating it runs StartScene's Awake and, on a later
		// frame step, its Start.
		Build.Activate(Build.Root("StartScene", typeof(StartScene)));
	}

	// logo, then the harbour panel whose IngameSceneButton loads "mainScene_new"; its links open the web page and the store
	public static void TitleScene()
	{
		// wwwTime sits on its own root, apart from the UI, and is activated first of the three
		// roots.
		GameObject time = Build.Root("wwwTime", typeof(wwwTime));
		GameObject ui = Build.Root("UI Root");
		UITexture logo = Build.Child<UITexture>(ui, "LogoTexture");
		logo.mainTexture = Build.Asset<Texture>("pelritia_logo");
		GameObject background = Build.Child(ui, "Background", typeof(UITexture));
		GameObject skip = Build.Button(ui, "TitleSkipButton", typeof(TitleSkipButton));
		GameObject minato = Build.Child(ui, "MinatoPanel", typeof(TouchToNextScene));
		// MinatoPanel is switched off before its children are added. Its own activeSelf stays
		// false when the UI root is activated, so none of its buttons wake until a script turns it
		// on.
		minato.SetActive(false);
		TouchLabel touch = Build.Child<TouchLabel>(minato, "TouchLabel", typeof(UITexture));
		GameObject moreApps = Build.Button(minato, "MoreAppsButton", typeof(MoreAppsButton));
		// MoreAppsButton also starts hidden. TouchLabel gets a reference to it so it can be shown
		// later.
		moreApps.SetActive(false);
		Build.Button(minato, "HomePageButton", typeof(LinkButton)).GetComponent<LinkButton>().webPage = "http://example.com/ei";
		// The review link carries a second address for Android. The home page button sets only
		// webPage.
		LinkButton review = Build.Button(minato, "ReviewButton", typeof(LinkButton)).GetComponent<LinkButton>();
		review.webPage = "http://example.com/ei";
		review.androidWebPage = "market://details?id=example.ei";
		IngameSceneButton ingame = Build.Button(minato, "IngameSceneButton", typeof(IngameSceneButton)).GetComponent<IngameSceneButton>();
		// LogoManager is its own root. It reaches the logo, background and harbour panel only
		// through the fields set below, not through the hierarchy.
		LogoManager logoManager = Build.Root("LogoManager", typeof(LogoManager)).GetComponent<LogoManager>();

		// Every cross-reference is set while all three roots are still inactive. Doing it after
		// Activate would leave these fields null in Awake and OnEnable.
		logoManager.pelritiaLogo = logo;
		logoManager.background = background;
		logoManager.orenoMinato = minato;
		skip.GetComponent<TitleSkipButton>().logoManager = logoManager;
		skip.GetComponent<TitleSkipButton>().orenoPanel = minato;
		// The panel's TouchToNextScene points at its own GameObject.
		minato.GetComponent<TouchToNextScene>().minatoPanel = minato;
		touch.minatoPanel = minato;
		touch.moreAppsButton = moreApps;
		ingame.minatoPanel = minato;
		// IngameSceneButton gets both the harbour panel and the whole UI root.
		ingame.parentPanel = ui;
		// Activation order is wwwTime, then the UI root, then LogoManager, so LogoManager's Awake
		// runs after the UI scripts have woken.
		Build.Activate(time, ui, logoManager.gameObject);
	}

	// GameManager's managers and panels, and what a drying round runs on; the debug lines (GameManager.DebugText) float
	// up on screen when the setting EI_DEBUG (an environment variable) is 1
	public static void MainScene()
	{
		GameObject time = Build.Root("TimeManager", typeof(TimeManager));
		// TimeManager gets a round length of 20 before it wakes.
		time.GetComponent<TimeManager>().dryTime = 20f;

		SoundManager sound = Build.Root("SoundManager", typeof(SoundManager)).GetComponent<SoundManager>();
		// Three AudioSource children of SoundManager, one for each channel.
		sound.bgmSource = Build.Child<AudioSource>(sound.gameObject, "BGM");
		sound.environmentSource = Build.Child<AudioSource>(sound.gameObject, "Environment");
		sound.effectSource = Build.Child<AudioSource>(sound.gameObject, "Effect");
		// One blank clip per enum name, in the order Enum.GetNames gives them. List position i
		// therefore holds the clip named after the i-th name of the enum.
		sound.bgmClipList = Clips(typeof(SoundManager.BGM_SOUND_TYPE));
		sound.effectClipList = Clips(typeof(SoundManager.SE_SOUND_TYPE));
		sound.environmentClipList = Clips(typeof(SoundManager.ENVIRONMENT_SOUND_TYPE));
		// Background music starts set to the first BGM clip.
		sound.bgmSource.clip = sound.bgmClipList[0];
		// The chained assignment makes both the music and environment sources loop. The effect
		// source keeps its default.
		sound.bgmSource.loop = sound.environmentSource.loop = true;

		WeatherManager weather = Build.Root("WeatherManager", typeof(WeatherManager)).GetComponent<WeatherManager>();
		// One background slot for every WEATHER value below WEATHER_MAX.
		weather.backGroundList = new GameObject[(int)WeatherManager.WEATHER.WEATHER_MAX];
		weather.weatherTableByStage = new WeatherProbablity[5];
		for (int i = 0; i < weather.backGroundList.Length; i++)
			weather.backGroundList[i] = Build.Prefab(Build.Root("Background_" + (WeatherManager.WEATHER)i));
		for (int i = 0; i < weather.weatherTableByStage.Length; i++)
			weather.weatherTableByStage[i] = new WeatherProbablity { fine = 60, cloud = 25, rain = 10, thunder = 5 };

		Camera camera = Build.Root("Main Camera", typeof(Camera), typeof(MainCamara)).GetComponent<Camera>();
		// The MainCamera tag is what Unity's Camera.main looks up.
		camera.tag = "MainCamera";
		FingerBox finger = Build.Root("FingerBox", typeof(FingerBox), typeof(SphereCollider)).GetComponent<FingerBox>();
		// The finger is tagged Player and carries a trigger sphere of radius 30. Colliders on the
		// ei and enemies meet it without physical pushing.
		finger.tag = "Player";
		finger.mainCamera = camera;
		finger.GetComponent<SphereCollider>().radius = 30f;
		finger.GetComponent<SphereCollider>().isTrigger = true;

		// the ei: each changes (EiChangeInfomation) into a collectable one
		GameObject minoneco = Ei(EiObject.EI_INDEX.MINONECO, 10, 5), tereneco = Ei(EiObject.EI_INDEX.TERENECO, 12, 6);
		// Each call gives coin and exp points. The plain ei are built first because the changing
		// ones below hold references to them.
		GameObject necositaku = Ei(EiObject.EI_INDEX.NECOSITYAKU, 20, 8), kagi = Ei(EiObject.EI_INDEX.TOBIRANOKAGI_1, 30, 10);
		GameObject musikui = Ei(EiObject.EI_INDEX.NECOMUSI, 2, 1), bad = Ei(EiObject.EI_INDEX.KAKIOKI, 1, 1);
		GameObject nn = Ei(EiObject.EI_INDEX.NN, 15, 6), nyant = Ei(EiObject.EI_INDEX.NYANT, 15, 6);
		// Change targets must already exist. sozaiA changes into minoneco with 100, and sozaiB
		// lists tereneco at 100 and necositaku at 10.
		GameObject sozaiA = Ei(EiObject.EI_INDEX.SOZAI_A_HITCOMI, 5, 3, false, Change(minoneco, 100));
		GameObject sozaiB = Ei(EiObject.EI_INDEX.SOZAI_B_HITCOMI, 5, 3, false, Change(tereneco, 100), Change(necositaku, 10));
		// The rare ei is the only one with bRareEi set. Each stage table also uses it as its
		// rareEiPrefab.
		GameObject rare = Ei(EiObject.EI_INDEX.SOZAI_C_KAODASI, 5, 3, true, Change(kagi, 100));

		// EiPrefabsManager looks prefabs up by index, so the array is sized to MAX_COUNT.
		EiPrefabsManager prefabs = Build.Root("EiPrefabsManager", typeof(EiPrefabsManager)).GetComponent<EiPrefabsManager>();
		// Slots for indexes not in the list below stay null. If two prefabs shared an index, the
		// later one would win.
		prefabs.eiPrefabs = new GameObject[(int)EiObject.EI_INDEX.MAX_COUNT];
		foreach (GameObject ei in new[] { minoneco, tereneco, necositaku, kagi, musikui, bad, nn, nyant, sozaiA, sozaiB, rare })
			prefabs.eiPrefabs[(int)ei.GetComponent<EiObject>().index] = ei;
		EiTextureManager textures = Build.Root("EiTextureManager", typeof(EiTextureManager)).GetComponent<EiTextureManager>();
		// The same name lists that Register used for the texture paths.
		textures.textureNameList = EiNames();
		textures.itemTextureNameList = ItemNames();

		// two washing lines across the upper screen; the ei box below
		EiSpawnManager spawn = Build.Root("EiSpawnManager", typeof(EiSpawnManager)).GetComponent<EiSpawnManager>();
		// Points are children of the spawn root at local positions in world units. For example,
		// startPoint (-300, 300) lies at screen (20, 868), since world = screen - (320, 568).
		GameObject sp = spawn.gameObject;
		spawn.startPoint = Build.At(Build.Child(sp, "StartPoint"), -300, 300);
		spawn.endPoint = Build.At(Build.Child(sp, "EndPoint"), 300, 300);
		// The second line lies at world y = 0, that is screen y 568, the middle of the screen.
		spawn.startPoint2 = Build.At(Build.Child(sp, "StartPoint2"), -300, 0);
		spawn.endPoint2 = Build.At(Build.Child(sp, "EndPoint2"), 300, 0);
		spawn.eiBoxEntrancePoint = Build.At(Build.Child(sp, "EiBoxEntrancePoint"), 0, -350);
		// The box entrance (0, -350) is above the box point (0, -480), which is screen (320, 88).
		spawn.eiBoxPoint = Build.At(Build.Child(sp, "EiBoxPoint"), 0, -480);
		spawn.washingLineObject = new[] { Build.Child(sp, "WashingLine1", typeof(LineRendererHelper)), Build.Child(sp, "WashingLine2", typeof(LineRendererHelper)) };
		// Both washing lines start switched off.
		spawn.washingLineObject[0].SetActive(false);
		spawn.washingLineObject[1].SetActive(false);
		// The peg prefab pairs PegObject with a Rigidbody.
		spawn.PegPrefab = Build.Prefab(Build.Root("Peg", typeof(PegObject), typeof(Rigidbody)));
		spawn.badEiPrefab = bad;
		spawn.musikuiPrefab = musikui;
		// The two dry items have change tables of their own: TOMODACHINI_DENWA turns an ei into
		// nyant, and SAIMINKAKE into nn, each with 100.
		spawn.tomodachiDenwaChangeInfo = new[] { Change(nyant, 100) };
		spawn.saiminKakeChangeInfo = new[] { Change(nn, 100) };
		// Five stage tables, matching the five boats of the stage select.
		spawn.stageInfomation = new StageAppearTable[5];
		for (int i = 0; i < spawn.stageInfomation.Length; i++)
		{
			// Every stage spawns two ei at a time on both lines.
			spawn.stageInfomation[i] = new StageAppearTable { eiCount = 2, bDoubleLine = true, rareEiPrefab = rare };
			// The appear table is a fresh array per stage, so a change to one stage's table does
			// not touch the others.
			spawn.stageInfomation[i].appearEi = new[]
			{
				new EiAppearTable { prefab = sozaiA, AppearProbablityTable = new float[] { 70 } },
				new EiAppearTable { prefab = sozaiB, AppearProbablityTable = new float[] { 30 } },
			};
		}

		EnemySpawnManager enemies = Build.Root("EnemySpawnManager", typeof(EnemySpawnManager)).GetComponent<EnemySpawnManager>();
		GameObject fly = Build.Root("Fly", typeof(FlyObject), typeof(SphereCollider));
		// The enemy tag and the trigger radius of 20 are set before Build.Prefab, so every
		// Instantiate copy carries them.
		fly.tag = "enemy_object";
		fly.GetComponent<SphereCollider>().radius = 20f;
		enemies.enemyPrefabs = new[] { Build.Prefab(fly) };

		// the UI: panels under the UI root
		GameObject ui = Build.Root("UI Root");
		// MainPanel holds the always-visible buttons and the level and exp labels.
		GameObject main = Build.Child(ui, "MainPanel", typeof(MainPanel));
		// ExpManager is its own root but shows its values through two labels inside MainPanel.
		ExpManager exp = Build.Root("ExpManager", typeof(ExpManager)).GetComponent<ExpManager>();
		// Ten ascending values. ExpManager is what reads them.
		exp.expTable = new[] { 50, 120, 200, 300, 450, 650, 900, 1200, 1600, 2100 };
		exp._levelLabel = Build.Label(main, "LevelLabel");
		exp._expLabel = Build.Label(main, "ExpLabel");
		CollectButton collect = Build.Button(main, "CollectButton", typeof(CollectButton)).GetComponent<CollectButton>();
		// The NEW marks start hidden. The buttons' scripts hold them so they can turn them on.
		collect.newIcon = Build.Child(collect.gameObject, "NewIcon", typeof(UISprite));
		collect.newIcon.SetActive(false);
		// Opens adds a PanelOpenButton with the panel type, so a click loads that Resources panel.
		Opens(collect.gameObject, UiPanelManager.UI_PANEL.COLLECTION);
		// Opens gives back the same button, so MissionButton is fetched from it in the same line.
		MissionButton mission = Opens(Build.Button(main, "MissionButton", typeof(MissionButton)), UiPanelManager.UI_PANEL.MISSION).GetComponent<MissionButton>();
		mission.newIcon = Build.Child(mission.gameObject, "NewIcon", typeof(UISprite));
		mission.newIcon.SetActive(false);
		// The camera button has no script of its own. The added PanelOpenButton is all it does.
		Opens(Build.Button(main, "CameraButton"), UiPanelManager.UI_PANEL.CAMERA_DESC);
		OsusumeButton osusume = Build.Button(main, "OsusumeButton", typeof(OsusumeButton)).GetComponent<OsusumeButton>();
		osusume.buttonSprite = Build.Child<UISprite>(osusume.gameObject, "Sprite");
		// Three sprite names for the button's states. The button starts on the first.
		osusume.spriteName = new[] { "osusume", "osusume_new", "osusume_free" };
		osusume.buttonSprite.spriteName = "osusume";
		// NewArrowMark gets an arrow sprite and a New sprite as children.
		NewArrowMark arrow = Build.Child<NewArrowMark>(osusume.gameObject, "NewArrowMark");
		arrow.arrowSprite = Build.Child<UISprite>(arrow.gameObject, "Arrow");
		arrow.newSprite = Build.Child<UISprite>(arrow.gameObject, "New");

		// the shop while a round runs: the dry items
		GameObject shopPanel = Build.Child(ui, "ShopPanel");
		// The shop offers only the two dry items. In this panel SAIMINKAKE gets its special price
		// (see ItemPanel).
		ItemPanel(shopPanel, "DryItem", typeof(SelectDryItemPanel), CookItem.COOKITEM.TOMODACHINI_DENWA, CookItem.COOKITEM.SAIMINKAKE);
		UIButtonActivate shopClose = Build.Button(shopPanel, "ShopCloseButton", typeof(UIButtonActivate)).GetComponent<UIButtonActivate>();
		shopClose.target = shopPanel;
		// A click on the close button sets the shop panel's active state to false.
		shopClose.state = false;
		// Switched off only after all its children exist, so none of its scripts wake until the
		// ShopButton shows it.
		shopPanel.SetActive(false);
		ShopButton shop = Build.Button(main, "ShopButton", typeof(ShopButton)).GetComponent<ShopButton>();
		shop.iconSprite = Build.Child<UISprite>(shop.gameObject, "Icon");
		shop.ticketSpriteName = "ui_yami_ticket";
		// ShopButton swaps its icon between the ticket sprite and the shop sprite.
		shop.shopSpriteName = "ui_shop";
		shop.shopPanel = shopPanel;
		// before a round: the tickets and the cook items of the stage
		GameObject startPanel = Build.Child(ui, "StartPanel", typeof(StartPanel));
		// The ticket count label and sprite only need their own scripts on the start panel.
		Build.Child<YamiTicketCountLabel>(startPanel, "YamiTicketCountLabel", typeof(UILabel));
		Build.Child<YamiCountSprite>(startPanel, "YamiCountSprite", typeof(UISprite));
		// The cook panel offers seven items, including both dry items.
		GameObject cook = ItemPanel(startPanel, "Cook", typeof(SelectCookPanel), CookItem.COOKITEM.HORUMON_A, CookItem.COOKITEM.MIZU_NOMASERU,
			CookItem.COOKITEM.NADENADESURU, CookItem.COOKITEM.HIPPATAKU, CookItem.COOKITEM.KOUGATSEISASERU, CookItem.COOKITEM.TOMODACHINI_DENWA, CookItem.COOKITEM.SAIMINKAKE);
		// The notify script gets the cook panel's index label.
		Build.Child<ItemIndexNotify>(cook, "ItemIndexNotify")._label = Build.Label(cook, "ItemIndexLabel");
		// InGamePanel has no fields to fill here.
		Build.Child(ui, "InGamePanel", typeof(InGamePanel));

		UiPanelManager panels = Build.Root("UiPanelManager", typeof(UiPanelManager)).GetComponent<UiPanelManager>();
		panels.uiRoot = ui;
		// The shop panel is the one static panel, built in the scene rather than loaded from
		// Resources.
		panels.staticPanelList = new[] { shopPanel };
		UISpawnManager uiSpawn = Build.Root("UISpawnManager", typeof(UISpawnManager)).GetComponent<UISpawnManager>();
		uiSpawn.parentPanel = ui;
		// The debug switch is read once, while the scene is built. Changing the environment
		// variable later has no effect until the scene is loaded again.
		uiSpawn.bDebug = Environment.GetEnvironmentVariable("EI_DEBUG") == "1";
		GameObject flowText = Build.Root("FlowText", typeof(FlowText));
		Build.Label(flowText, "Label");
		// FlowText is built as an inactive root and kept as a prefab. Only its Instantiate copies
		// run.
		uiSpawn.flowTextLabel = Build.Prefab(flowText);

		// the room: a windmill that sways with the phone's tilt, the moon
		GameObject windmill = Build.At(Build.Root("Windmill", typeof(YureruObject)), -200, 450);
		// The moon at world (100, 50) lies at screen (420, 618).
		GameObject moon = Build.At(Build.Root("Moon", typeof(testmoon)), 100, 50);

		// Defaults are filled for all of these roots first, then they are activated in this order.
		// TimeManager wakes first and the moon last, so an Awake may use any manager listed before
		// it.
		Build.Activate(time, Build.Root("DataManager", typeof(DataManager)), Build.Root("StatisticsManager", typeof(StatisticsManager)),
			Build.Root("MissionManager", typeof(MissionManager)), sound.gameObject, weather.gameObject, camera.gameObject,
			finger.gameObject, prefabs.gameObject, textures.gameObject, spawn.gameObject, enemies.gameObject, exp.gameObject,
			panels.gameObject, uiSpawn.gameObject, ui, windmill, moon);
	}

	// an ei prefab: EiObject with its joint and body, the body's bones (BoneAnimation) touched through its collider
	public static GameObject Ei(EiObject.EI_INDEX index, int coin, int exp, bool rare = false, params EiChangeInfomation[] change)
	{
		// The root object is named after the index, so prefab and copy names follow the enum.
		GameObject go = Build.Root(index.ToString(), typeof(EiObject), typeof(HingeJoint), typeof(Rigidbody));
		EiObject ei = go.GetComponent<EiObject>();
		// Touch goes through the body child. Its box is 100 units on each side and is a trigger.
		ei.eiObject = Build.Child(go, "eiObject", typeof(BoneAnimation), typeof(BoxCollider));
		ei.eiObject.GetComponent<BoxCollider>().size = new Vector3(100, 100, 100);
		ei.eiObject.GetComponent<BoxCollider>().isTrigger = true;
		ei.index = index;
		// The ei's name is the enum name itself.
		ei.eiName = index.ToString();
		ei.coinPoint = coin;
		ei.expPoint = exp;
		ei.bRareEi = rare;
		// With no change arguments, params passes an empty array, not null.
		ei.eiChangeInfo = change;
		ei.nekoCloseName = "neko_close";
		ei.nekoOpenName = "neko_open";
		// The finished ei is a prefab. It is kept out of the scene and placed only by the spawn
		// manager's Instantiate.
		return Build.Prefab(go);
	}

	public static EiChangeInfomation Change(GameObject prefab, float percent)
	{
		// A one-entry probability table. A value of 100 is the only weight given for that prefab.
		return new EiChangeInfomation { eiPrefab = prefab, probablityTable = new[] { percent } };
	}

	// the stage select (ShopButton opens it while no round runs): boats Boat_0..Boat_4, tickets, YamiStartButton
	public static GameObject YamiTicketPanelPrefab()
	{
		// StageSelectBugHelper sits on the same root as SelectBoatPanel.
		GameObject root = Build.Root("YamiTicketPanel", typeof(SelectBoatPanel), typeof(StageSelectBugHelper));
		SelectBoatPanel select = root.GetComponent<SelectBoatPanel>();
		UIDraggablePanel drag = Build.Child<UIDraggablePanel>(root, "DragPanel");
		UIGrid grid = Build.Child<UIGrid>(drag.gameObject, "Grid", typeof(UICenterOnChild));
		// Boats 400 apart: their x values are 0, 400, 800, 1200 and 1600.
		grid.cellWidth = 400f;
		GameObject[] boats = new GameObject[5];
		for (int i = 0; i < boats.Length; i++)
		{
			BoatItem boat = Build.Child<BoatItem>(grid.gameObject, "Boat_" + i);
			boats[i] = Build.At(boat.gameObject, grid.cellWidth * i, 0);
			// Boat i gets the BOAT_ITEM value i.
			boat.boatIndex = (BoatItem.BOAT_ITEM)i;
			boat.name = "Stage " + i;
			boat.desc = "Washing line of stage " + i;
			// Each boat's level lock rises by 3: 0, 3, 6, 9 and 12.
			boat.levelLock = i * 3;
			boat.normalIllustName = "boat_" + i;
			// The dark illustration appends _ura to the normal name.
			boat.darkIllustName = "boat_" + i + "_ura";
			// Every boat has a character child with a sprite and an Animation.
			Build.Child(boats[i], "character", typeof(UISprite), typeof(Animation));
		}
		ItemDescChanger desc = Build.Child<ItemDescChanger>(root, "DescBox");
		// The description box's labels go by these exact names, and ItemPanel uses the same ones.
		Build.Label(desc.gameObject, "name");
		Build.Label(desc.gameObject, "desc");
		Build.Label(desc.gameObject, "coinLabel");
		IndigateBall balls = Build.Child<IndigateBall>(root, "IndigateBall");
		// Each IndigateBall gets a new blank ball prefab from Ball().
		balls.ballPrefab = Ball();

		UraModeChangeHelper ura = Build.Child<UraModeChangeHelper>(root, "UraModeHelper", typeof(Animation));
		ura.windowSprite = Build.Child<UISprite>(ura.gameObject, "Window");
		// The ura helper's illustration is the first boat.
		ura.illustObject = boats[0];
		ura._centerGrid = grid.GetComponent<UICenterOnChild>();
		ura.basicMessageBox = Build.Child(ura.gameObject, "BasicMessageBox");
		ura.yamiTextBox_1 = Build.Child(ura.gameObject, "YamiTextBox1");
		ura.yamiTextBox_2 = Build.Child(ura.gameObject, "YamiTextBox2");
		Build.Button(ura.yamiTextBox_1, "YamiNextButton", typeof(YamiNextButton)).GetComponent<YamiNextButton>().uraHelper = ura;
		// Both yami text boxes are built inactive. Only the basic message box shows at first.
		ura.yamiTextBox_1.SetActive(false);
		ura.yamiTextBox_2.SetActive(false);
		// The ura button is a PanelOpenButton that is also given the ura helper.
		Build.Button(root, "UraButton", typeof(PanelOpenButton)).GetComponent<PanelOpenButton>().uraHelper = ura;
		// Makes PageLeftButton and PageRightButton.
		PageButtons(root, "Page", drag, grid);

		GameObject tickets = Build.Child(root, "TicketPopupBox", typeof(UIPopupList), typeof(TicketPopupBox));
		// The popup list shows its choice through its Label child.
		tickets.GetComponent<UIPopupList>().textLabel = Build.Label(tickets, "Label");
		// The ticket count label sits on the panel root, not inside the popup box.
		tickets.GetComponent<TicketPopupBox>().ticketCountLabel = Build.Label(root, "TicketCountLabel");
		YamiMessageBox message = Build.Child<YamiMessageBox>(root, "YamiMessageBox");
		message._countLabel = Build.Label(message.gameObject, "MessageCountLabel");
		// {0} is filled with a ticket count.
		message.ticketCountFormat = "{0} tickets";
		SelectTicketCountButton count = Build.Button(root, "SelectTicketCountButton", typeof(SelectTicketCountButton)).GetComponent<SelectTicketCountButton>();
		count.dragPanel = Build.Child(root, "TicketDragPanel", typeof(TicketDragPanel));
		count.popupBox = tickets.GetComponent<TicketPopupBox>();
		GameObject[] counts = new GameObject[12];
		for (int i = 0; i < counts.Length; i++)
		{
			// Twelve choices named TicketCount_1 to TicketCount_12, each counting one more than
			// its position.
			counts[i] = Build.Button(count.dragPanel, "TicketCount_" + (i + 1), typeof(TicketCountItem));
			counts[i].GetComponent<TicketCountItem>().count = i + 1;
			counts[i].GetComponent<TicketCountItem>().ticketButton = count;
		}
		// TicketDragPanel receives the same twelve buttons in order.
		count.dragPanel.GetComponent<TicketDragPanel>().itemList = counts;
		// The ticket choice list is hidden until SelectTicketCountButton opens it.
		count.dragPanel.SetActive(false);
		GameObject start = Build.Button(root, "YamiStartButton", typeof(YamiStartButton));
		Build.Label(start, "Label");
		YamiStartButton yami = start.GetComponent<YamiStartButton>();
		yami._popupList = tickets.GetComponent<UIPopupList>();
		yami.uiCenter = grid.GetComponent<UICenterOnChild>();
		// The start button is given the panel root.
		yami.parentPanel = root;
		Build.Button(root, "SelectCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;

		// The chained assignment sets the one grid into both grid fields.
		select._grid = select._uiGrid = grid;
		select._dragPanel = drag;
		// The panel holds the start button's UIButton as its execute button.
		select._executeButton = start.GetComponent<UIButton>();
		select.descBox = desc;
		select.indigateBall = balls;
		select._helper = ura;
		// The text shown on the execute button in this panel is Start.
		select.buyButtonText = "Start";
		return Build.Prefab(root);
	}

	// first-game help: the concept page, and the help pages moved to by page buttons and by drag
	public static GameObject HelpPanelPrefab()
	{
		GameObject root = Build.Root("HelpPanel", typeof(HelpPanel));
		HelpPanel help = root.GetComponent<HelpPanel>();
		help.conceptPanel = Build.Child(root, "ConceptPanel");
		HelpPopupPanel popup = Build.Child<HelpPopupPanel>(root, "HelpPopup");
		help.helpPopup = popup.gameObject;
		UIDraggablePanel drag = Build.Child<UIDraggablePanel>(popup.gameObject, "DragPanel", typeof(HelpDragPanel));
		UIGrid grid = Build.Child<UIGrid>(drag.gameObject, "Grid", typeof(UICenterOnChild));
		// A page is the full screen width of 640, so pages sit at x = 0, 640 and 1280.
		grid.cellWidth = 640f;
		for (int i = 0; i < 3; i++)
		{
			Build.At(Build.Child(grid.gameObject, "page " + i), grid.cellWidth * i, 0);
			// Each help button on the concept page opens the popup at its own page index.
			HelpPopupConnectButton button = Build.Button(help.conceptPanel, "HelpButton_" + i, typeof(HelpPopupConnectButton)).GetComponent<HelpPopupConnectButton>();
			button.popupPanel = popup;
			button.pageIndex = i;
		}
		popup._dragpanel = drag;
		popup._grid = grid;
		HelpDragPanel helpDrag = drag.GetComponent<HelpDragPanel>();
		helpDrag._grid = grid;
		helpDrag.parentPanel = popup;
		helpDrag.indigateBall = Build.Child<IndigateBall>(popup.gameObject, "IndigateBall");
		helpDrag.indigateBall.ballPrefab = Ball();
		// The concept page is hidden only after its buttons are added, so the buttons wake when it
		// is shown.
		help.conceptPanel.SetActive(false);
		Build.Button(root, "HelpCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		return Build.Prefab(root);
	}

	public static GameObject LevelUpPanelPrefab()
	{
		GameObject root = Build.Root("LevelUpPanel", typeof(LevelupPanel));
		LevelupPanel level = root.GetComponent<LevelupPanel>();
		level._label = Build.Label(root, "LevelUpLabel");
		level.levelFormat = "Level {0}";
		level.panelObject = Build.Child(root, "PanelObject");
		// This close button has two scripts: LevelUpCloseButton, and a CloseDestroyButton that
		// closes the panel root.
		Build.Button(level.panelObject, "LevelUpCloseButton", typeof(LevelUpCloseButton), typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		return Build.Prefab(root);
	}

	public static GameObject PopupMessagePanelPrefab()
	{
		GameObject root = Build.Root("PopupMessagePanel", typeof(PopupMessagePanel));
		PopupMessagePanel popup = root.GetComponent<PopupMessagePanel>();
		popup._titleLabel = Build.Label(root, "TitleLabel");
		popup._messageLabel = Build.Label(root, "MessageLabel");
		popup._autoMessageLabel = Build.Label(root, "AutoMessageLabel");
		// OK and Yes answer with bOkbutton true, No with false.
		popup.okButton = PopupButton(root, "OkButton", true);
		popup.yesButton = PopupButton(root, "YesButton", true);
		popup.noButton = PopupButton(root, "NoButton", false);
		// These two texts are objects with a title and a description. The remaining messages are
		// plain strings.
		popup.ticketBuyText = new PopupMessageText { title = "Yami ticket", desc = "No yami tickets. Go to the shop?" };
		popup.coinBuyText = new PopupMessageText { title = "kcal", desc = "Not enough kcal. Go to the shop?" };
		popup.systemTitle = "Notice";
		popup.buyTitle = "Shop";
		popup.buyFailMessage = "The purchase failed.";
		popup.buySuccessMessage = "Thank you for your purchase.";
		popup.buyCancleMessage = "The purchase was cancelled.";
		popup.timeoutMessage = "No answer: timed out.";
		popup.uploadSuccessMessage = "Uploaded.";
		popup.uploadFailMessage = "The upload failed.";
		// The {0} in these messages is filled with a number of keys or kcal.
		popup.kagiMessage = "{0} keys";
		popup.kcalMessage = "It takes {0} kcal.";
		return Build.Prefab(root);
	}

	// each button answers the popup (PopupButton) and closes it (CloseDestroyButton)
	static GameObject PopupButton(GameObject root, string name, bool ok)
	{
		GameObject b = Build.Button(root, name, typeof(PopupButton), typeof(CloseDestroyButton));
		// The answer goes to the panel's PopupMessagePanel, and the close goes to its GameObject.
		b.GetComponent<PopupButton>().parentPanel = root.GetComponent<PopupMessagePanel>();
		b.GetComponent<PopupButton>().bOkbutton = ok;
		b.GetComponent<CloseDestroyButton>().parentPanel = root;
		return b;
	}

	public static GameObject YamiTicketAnimationPanelPrefab()
	{
		GameObject root = Build.Root("YamiTicketAnimationPanel", typeof(YamiTicketAnimationPanel));
		YamiTicketAnimationPanel panel = root.GetComponent<YamiTicketAnimationPanel>();
		panel.uiTexture = Build.Child<UITexture>(root, "Texture");
		// The ticket picture is a blank texture named yami_ticket.
		panel.uiTexture.mainTexture = Build.Asset<Texture>("yami_ticket");
		panel.labelSet = Build.Child(root, "LabelSet");
		panel.titleLabel = Build.Label(panel.labelSet, "TitleLabel");
		panel.countLabel = Build.Label(panel.labelSet, "CountLabel");
		panel.buyText = "Yami tickets bought";
		panel.dailyTitle = "Daily bonus";
		panel.dailyDesc = "1 yami ticket";
		panel.updateBonusTitle = "Update bonus";
		panel.updateBonusDesc = "12 yami tickets";
		// The close button points at the panel script, not its GameObject.
		Build.Button(root, "YamiAnimationCloseButton", typeof(YamiAnimationCloseButton)).GetComponent<YamiAnimationCloseButton>().parentPanel = panel;
		return Build.Prefab(root);
	}

	// the round's result: a line per collected ei, then its exp and its coins; BackButton closes it
	public static GameObject ResultPanelPrefab()
	{
		GameObject root = Build.Root("ResultPanel", typeof(ResultPanel));
		ResultPanel result = root.GetComponent<ResultPanel>();
		result.dragPanel = Build.Child<UIDraggablePanel>(root, "DragPanel");
		result.uiGrid = Build.Child<UIGrid>(result.dragPanel.gameObject, "Grid");
		// Result lines stack vertically, 120 apart.
		result.uiGrid.arrangement = UIGrid.Arrangement.Vertical;
		result.uiGrid.cellHeight = 120f;

		// Each result line carries its own UIPanel.
		GameObject eiItem = Build.Root("EiResultItem", typeof(EiResultItem), typeof(UIPanel));
		EiResultItem item = eiItem.GetComponent<EiResultItem>();
		item.uiTexture = Build.Child<UITexture>(eiItem, "EiTexture");
		item.countLabel = Build.Label(eiItem, "CountLabel");
		item.newIcon = Build.Child(eiItem, "NewIcon", typeof(UISprite));
		// The three kinds of result line are separate prefabs that ResultPanel instantiates into
		// its grid.
		result.eiItemPrefab = Build.Prefab(eiItem);
		result.expItemPrefab = ScoreItem("ExpItem", "ExpLabel");
		result.coinItemPrefab = ScoreItem("CoinItem", "CoinLabel");
		result.backButton = Build.Button(root, "BackButton", typeof(CloseDestroyButton));
		result.backButton.GetComponent<CloseDestroyButton>().parentPanel = root;
		// The back button starts hidden.
		result.backButton.SetActive(false);
		return Build.Prefab(root);
	}

	// page buttons <prefix>LeftButton and <prefix>RightButton that move the draggable panel a cell
	static void PageButtons(GameObject root, string prefix, UIDraggablePanel drag, UIGrid grid)
	{
		foreach (PageMoveButtonForDragPanel.DIRECTION d in new[] { PageMoveButtonForDragPanel.DIRECTION.LEFT, PageMoveButtonForDragPanel.DIRECTION.RIGHT })
		{
			// The name is the prefix plus LeftButton or RightButton, for example PageLeftButton.
			GameObject b = Build.Button(root, prefix + (d == PageMoveButtonForDragPanel.DIRECTION.LEFT ? "LeftButton" : "RightButton"), typeof(PageMoveButtonForDragPanel));
			Build.Child(b, "Arrow", typeof(UISprite));
			PageMoveButtonForDragPanel page = b.GetComponent<PageMoveButtonForDragPanel>();
			page._panel = drag;
			page._grid = grid;
			// Each button holds its own direction.
			page._direction = d;
		}
	}

	// a button that opens a Resources panel (PanelOpenButton)
	static GameObject Opens(GameObject button, UiPanelManager.UI_PANEL panel)
	{
		// This adds a PanelOpenButton even if the button already has other scripts. The button
		// itself is returned so calls can chain.
		button.AddComponent<PanelOpenButton>().panelType = panel;
		return button;
	}

	// a cook item panel <prefix>Panel (SelectCookPanel, or SelectDryItemPanel): items Cook_0.. on a centring grid (every
	// stage's grid), the description box, the buy button (ItemBuyButton; the cook panel's use mark too), the count label
	// and the page buttons; SAIMINKAKE is secret in the shop
	static GameObject ItemPanel(GameObject parent, string prefix, Type selectPanel, params CookItem.COOKITEM[] items)
	{
		GameObject root = Build.Child(parent, prefix + "Panel", typeof(CookPanel), selectPanel);
		UIDraggablePanel drag = Build.Child<UIDraggablePanel>(root, "DragPanel");
		UIGrid grid = Build.Child<UIGrid>(drag.gameObject, "Grid", typeof(UICenterOnChild));
		for (int i = 0; i < items.Length; i++)
		{
			CookItem item = Build.Child<CookItem>(grid.gameObject, "Cook_" + i);
			// Items sit one grid cell apart, using the grid's cellWidth as it stands.
			Build.At(item.gameObject, grid.cellWidth * i, 0);
			item.cookIndex = items[i];
			item.name = items[i].ToString();
			item.desc = "about " + items[i];
			// The price is 100 times the item's enum value, for example 300 for value 3.
			// SAIMINKAKE costs 999999, but only in SelectDryItemPanel.
			item.coinCost = items[i] == CookItem.COOKITEM.SAIMINKAKE && selectPanel == typeof(SelectDryItemPanel) ? 999999 : 100 * (int)items[i];
			// An item with enum value 3 gets a count of 5.
			item.itemCount = 8 - (int)items[i];
		}
		// One entry per BOAT_ITEM name, and every entry is this same grid.
		root.GetComponent<CookPanel>().stageUiGrid = Array.ConvertAll(Enum.GetNames(typeof(BoatItem.BOAT_ITEM)), n => grid);
		SelectPanelBase select = root.GetComponent<SelectPanelBase>();
		select._grid = grid;
		select.descBox = Build.Child<ItemDescChanger>(root, "DescBox");
		// The four labels the description box fills.
		foreach (string label in new[] { "name", "desc", "coinLabel", "countLabel" }) Build.Label(select.descBox.gameObject, label);
		select.descBox.secretText = "???";
		// Of the two panel types, only the cook panel shows the count.
		select.descBox.bCountShow = select is SelectCookPanel;	// the shop's description shows no pack count
		select.indigateBall = Build.Child<IndigateBall>(root, "IndigateBall");
		select.indigateBall.ballPrefab = Ball();
		GameObject buy = Build.Button(root, prefix + "BuyButton", typeof(ItemBuyButton));
		buy.GetComponent<ItemBuyButton>().selectPanel = select;
		select._executeButton = buy.GetComponent<UIButton>();
		Build.Label(buy, "Label");
		// Only the cook panel's buy button doubles as its button object and gets a Background
		// sprite.
		if (select is SelectCookPanel)
		{
			((SelectCookPanel)select).buttonObject = buy;
			Build.Child(buy, "Background", typeof(UISprite));
		}
		ItemCountLabel count = Build.Child<ItemCountLabel>(root, "ItemCountLabel", typeof(UILabel));
		count.cookpanel = root.GetComponent<CookPanel>();
		count._center = grid.GetComponent<UICenterOnChild>();
		count._background = Build.Child<UISprite>(root, "CountBackground");
		// {0} becomes the item count, for example x3.
		count.countFormat = "x{0}";
		// Page buttons named after the prefix, for example CookLeftButton.
		PageButtons(root, prefix, drag, grid);
		return root;
	}

	// the round's start: the stage's items in use, with their counts
	public static GameObject StartDryPanelPrefab()
	{
		GameObject root = Build.Root("StartDryPanel", typeof(StartDryPanel));
		StartDryPanel dry = root.GetComponent<StartDryPanel>();
		// Seven equip slots, each with an item texture and a count label.
		dry.itemEquipList = new GameObject[7];
		for (int i = 0; i < dry.itemEquipList.Length; i++)
		{
			StartDryPanelItem item = Build.Child<StartDryPanelItem>(root, "Equip_" + i);
			item.uiTexture = Build.Child<UITexture>(item.gameObject, "ItemTexture");
			item.countLabel = Build.Label(item.gameObject, "CountLabel");
			dry.itemEquipList[i] = item.gameObject;
		}
		// Closing destroys the panel root.
		Build.Button(root, "StartDryCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		return Build.Prefab(root);
	}

	// the missions (MissionButton opens it): all / cleared / not cleared tabs, the list, OrenoMinatoButton to the kadai panel
	public static GameObject MissionPanelPrefab()
	{
		GameObject root = Build.Root("MissionPanel", typeof(MissionPanel));
		MissionPanel panel = root.GetComponent<MissionPanel>();
		panel.dragPanel = Build.Child<UIDraggablePanel>(root, "DragPanel");
		// The mission list is laid out vertically.
		panel.uiGrid = Build.Child<UIGrid>(panel.dragPanel.gameObject, "MissionGrid");
		panel.uiGrid.arrangement = UIGrid.Arrangement.Vertical;
		MissionItem item = Build.Root("MissionItem", typeof(MissionItem)).GetComponent<MissionItem>();
		item.textLabel = Build.Label(item.gameObject, "Label");
		item.completeMark = Build.Child<UISprite>(item.gameObject, "CompleteMark");
		item.newIcon = Build.Child(item.gameObject, "NewIcon", typeof(UISprite));
		item.newIcon.SetActive(false);
		// A mission line starts without its complete mark or NEW mark.
		item.completeMark.gameObject.SetActive(false);
		panel.missionPrefabs = Build.Prefab(item.gameObject);
		// 42 missions, each with only its text set.
		panel.missionList = new MissionData[42];
		for (int i = 0; i < panel.missionList.Length; i++) panel.missionList[i] = new MissionData { missionText = "Mission " + i };
		MissionCheckboxButton all = Tab(root, "AllButton", MissionPanel.FILTER_TYPE.ALL);
		MissionCheckboxButton complete = Tab(root, "CompleteButton", MissionPanel.FILTER_TYPE.COMPLETE);
		MissionCheckboxButton none = Tab(root, "NoneCompleteButton", MissionPanel.FILTER_TYPE.NONE_COMPLETE);
		// The complete tab's checkbox is shared by the panel's completeButton and the not-cleared
		// tab's target.
		panel.completeButton = none.targetButton = complete.GetComponent<UICheckbox>();
		// The not-cleared tab's checkbox is the target of both the all tab and the complete tab,
		// and is also the panel's noneCompleteButton.
		panel.noneCompleteButton = complete.targetButton = all.targetButton = none.GetComponent<UICheckbox>();
		OrenoMinatoButton oreno = Opens(Build.Button(root, "OrenoMinatoButton", typeof(OrenoMinatoButton)), UiPanelManager.UI_PANEL.ORENOMINATO).GetComponent<OrenoMinatoButton>();
		// One NEW icon object is held both by the button and by the panel.
		oreno.newIcon = panel.orenoNewIcon = Build.Child(oreno.gameObject, "NewIcon", typeof(UISprite));
		Build.Button(root, "MissionCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		return Build.Prefab(root);
	}

	static MissionCheckboxButton Tab(GameObject root, string name, MissionPanel.FILTER_TYPE type)
	{
		// Each tab is a button with a UICheckbox that points back at the mission panel and its
		// filter.
		MissionCheckboxButton tab = Build.Button(root, name, typeof(UICheckbox), typeof(MissionCheckboxButton)).GetComponent<MissionCheckboxButton>();
		tab.parentPanel = root.GetComponent<MissionPanel>();
		tab.type = type;
		return tab;
	}

	// the oreno minato panel: grades at 1, 3 and 5 mission points; a click on it toggles the point bar
	public static GameObject KadaiPanelPrefab()
	{
		// The BoxCollider on the root itself is what takes the click on the panel.
		GameObject root = Build.Root("KadaiPanel", typeof(KadaiPanel), typeof(OrenoMinatoPanel), typeof(BoxCollider));
		OrenoMinatoPanel panel = root.GetComponent<OrenoMinatoPanel>();
		// Three grades, rising at 1, 3 and 5 points.
		panel.minatoGradeTable = new[]
		{
			new OrenoMinatoGradeInfomation { requirePoint = 1, text = "Apprentice" },
			new OrenoMinatoGradeInfomation { requirePoint = 3, text = "Deckhand" },
			new OrenoMinatoGradeInfomation { requirePoint = 5, text = "Harbour master" },
		};
		panel.nextRequirePointLabel = Build.Label(root, "NextRequirePointLabel");
		panel.gradeTextLabel = Build.Label(root, "GradeTextLabel");
		panel.gradeYearLabel = Build.Label(root, "GradeYearLabel");
		panel.gradeMonthLabel = Build.Label(root, "GradeMonthLabel");
		panel.gradeDayLabel = Build.Label(root, "GradeDayLabel");
		// The point bar is an empty child that is shown and hidden.
		panel.pointBar = Build.Child(root, "PointBar");
		Build.Button(root, "KadaiCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		return Build.Prefab(root);
	}

	// the collection book (CollectButton opens it): a menu button a type, its pages of four ei, the detail pages
	public static GameObject CollectPanelPrefab()
	{
		GameObject root = Build.Root("CollectPanel", typeof(CollectPanel));
		CollectPanel panel = root.GetComponent<CollectPanel>();
		// One menu button for each COLLECT_TYPE value, named Menu plus the value.
		foreach (DataManager.COLLECT_TYPE type in Enum.GetValues(typeof(DataManager.COLLECT_TYPE)))
		{
			ZukanMenuButton menu = Build.Button(root, "Menu " + type, typeof(ZukanMenuButton)).GetComponent<ZukanMenuButton>();
			Build.Label(menu.gameObject, "count");
			menu.newIcon = Build.Child(menu.gameObject, "MenuNew");
			menu.parentPanel = panel;
			menu._index = type;
		}
		panel.dragPanel = Build.Child<UIDraggablePanel>(root, "DragPanel");
		panel.pageGrid = Build.Child<UIGrid>(panel.dragPanel.gameObject, "Grid", typeof(UICenterOnChild));
		// Collection pages are full screen width, 640 apart.
		panel.pageGrid.cellWidth = 640f;
		ZukanPageObject page = Build.Root("ZukanPage", typeof(ZukanPageObject)).GetComponent<ZukanPageObject>();
		// A page prefab with four item buttons.
		page.childItemList = new GameObject[4];
		for (int i = 0; i < page.childItemList.Length; i++)
		{
			CollectItemUI item = Build.Button(page.gameObject, "Ei " + i, typeof(CollectItemUI)).GetComponent<CollectItemUI>();
			item.uiTexture = Build.Child<UITexture>(item.gameObject, "EiTexture");
			item.secretMark = Build.Child(item.gameObject, "Secret");
			item.newIcon = Build.Child(item.gameObject, "ItemNew");
			page.childItemList[i] = item.gameObject;
		}
		panel.pagePrefab = Build.Prefab(page.gameObject);
		// The detail panel is built in place inside the collection panel. Only its item is a
		// prefab.
		ZukanDetailPanel detail = panel.detailPanel = Build.Child<ZukanDetailPanel>(root, "ZukanDetailPanel");
		detail.dragPanel = Build.Child<UIDraggablePanel>(detail.gameObject, "DragPanel");
		detail.uiGrid = Build.Child<UIGrid>(detail.dragPanel.gameObject, "Grid", typeof(UICenterOnChild));
		detail.uiGrid.cellWidth = 640f;
		EiDetailItem detailItem = Build.Root("EiDetailItem", typeof(EiDetailItem)).GetComponent<EiDetailItem>();
		detailItem.uiTexture = Build.Child<UITexture>(detailItem.gameObject, "EiTexture");
		detailItem.expLabel = Build.Label(detailItem.gameObject, "Exp");
		detailItem.coinLabel = Build.Label(detailItem.gameObject, "Coin");
		detailItem.countLabel = Build.Label(detailItem.gameObject, "Count");
		detailItem.nameLabel = Build.Label(detailItem.gameObject, "Name");
		detailItem.descLabel = Build.Label(detailItem.gameObject, "Desc");
		detail.detailPrefab = Build.Prefab(detailItem.gameObject);
		Build.Button(root, "CollectCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		return Build.Prefab(root);
	}

	// CameraButton opens it: the description (the camera button's first click hides it), the camera button, close
	public static GameObject CameraDescPanelPrefab()
	{
		// The root has no script. Its two buttons do all the work.
		GameObject root = Build.Root("CameraDescPanel");
		ScreenShotCameraButton camera = Build.Button(root, "ScreenShotCameraButton", typeof(ScreenShotCameraButton)).GetComponent<ScreenShotCameraButton>();
		// The description is a texture object the camera button holds and hides.
		camera.uiTexutreOB = Build.Child(root, "CameraDescTexture", typeof(UITexture));
		camera.uiTexutreOB.GetComponent<UITexture>().mainTexture = Build.Asset<Texture>("camera_desc");
		camera.closeButton = Build.Button(root, "CameraCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>();
		camera.closeButton.parentPanel = root;
		return Build.Prefab(root);
	}

	// the screenshot, its close and next buttons; the upload panel with its check boxes, comment and button
	public static GameObject ScreenShotPanelPrefab()
	{
		GameObject root = Build.Root("ScreenShotPanel", typeof(ScreenShotPanel));
		ScreenShotPanel shot = root.GetComponent<ScreenShotPanel>();
		shot.uiTexture = Build.Child<UITexture>(root, "ScreenShotTexture");
		Build.Button(root, "ScreenShotCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		SocialUploadPanel upload = Build.Child<SocialUploadPanel>(root, "SocialUploadPanel");
		// The upload panel is held by the screenshot panel and also points back at the root.
		shot.uploadPanel = upload.gameObject;
		upload.parentPanel = root;
		upload.uiTexture = Build.Child<UITexture>(upload.gameObject, "UploadTexture");
		ScreenShotNextButton next = Build.Button(root, "ScreenShotNextButton", typeof(ScreenShotNextButton)).GetComponent<ScreenShotNextButton>();
		next.socialPanel = upload;
		// The next button is given the screenshot's own texture.
		next.uiTexture = shot.uiTexture;
		SocialUploadButton button = Build.Button(upload.gameObject, "SocialUploadButton", typeof(SocialUploadButton)).GetComponent<SocialUploadButton>();
		button.parentPanel = root;
		button.uiTexture = upload.uiTexture;
		button.facebookCheck = Check(upload.gameObject, "FacebookCheck");
		button.twitterCheck = Check(upload.gameObject, "TwitterCheck");
		// Only the Twitter check gets the extra TwitterCheckButton.
		button.twitterCheck.gameObject.AddComponent<TwitterCheckButton>();
		button.albumCheck = Check(upload.gameObject, "AlbumCheck");
		button.input = Build.Child<UIInput>(upload.gameObject, "SocialInputBox", typeof(SocialInputBox));
		button.input.label = Build.Label(button.input.gameObject, "Label");
		// The input box script holds the same UIInput it sits on.
		button.input.GetComponent<SocialInputBox>().input = button.input;
		return Build.Prefab(root);
	}

	static UICheckbox Check(GameObject parent, string name)
	{
		UICheckbox check = Build.Button(parent, name, typeof(UICheckbox)).GetComponent<UICheckbox>();
		// A check box starts unchecked.
		check.startsChecked = false;
		return check;
	}

	public static GameObject WaitPanelPrefab()
	{
		GameObject root = Build.Root("WaitPanel", typeof(WaitPanel));
		// The wait panel only needs its label.
		root.GetComponent<WaitPanel>()._label = Build.Label(root, "Label");
		return Build.Prefab(root);
	}

	static GameObject ScoreItem(string name, string label)
	{
		GameObject go = Build.Root(name, typeof(ResultScoreItem));
		// A score line is its own prefab with one label.
		go.GetComponent<ResultScoreItem>()._label = Build.Label(go, label);
		return Build.Prefab(go);
	}

	static GameObject Ball()
	{
		// Each call makes a new blank ball prefab.
		return Build.Prefab(Build.Root("Ball", typeof(UISprite)));
	}

	static AudioClip[] Clips(Type soundEnum)
	{
		// One blank clip per enum name, named after it.
		return Array.ConvertAll(Enum.GetNames(soundEnum), n => Build.Asset<AudioClip>(n));
	}

	static string[] EiNames()
	{
		// Every enum name except MAX_COUNT, which only sizes the prefab array.
		return Array.FindAll(Enum.GetNames(typeof(EiObject.EI_INDEX)), n => n != "MAX_COUNT");
	}

	// EiTextureManager.GetItemTexture reads index-1: the items after NONE
	static string[] ItemNames()
	{
		// NONE is left out, so the list holds only real items.
		return Array.FindAll(Enum.GetNames(typeof(CookItem.COOKITEM)), n => n != "NONE");
	}
}
