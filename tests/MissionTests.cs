using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	public MissionTests()
	{
		Register();
	}

	// the main scene with the MissionButton on the main panel; the mission and kadai panels as Resources
	internal static void Register()
	{
		Host.RegisterScene("mainScene_new", () =>
		{
			Scenes.MainScene();
			MissionButton button = Build.Button(GameObject.Find("MainPanel"), "MissionButton", typeof(MissionButton)).GetComponent<MissionButton>();
			button.newIcon = Build.Child(button.gameObject, "NewIcon", typeof(UISprite));
			button.newIcon.SetActive(false);
		});
		Host.RegisterResource("Panel/MissionPanel", MissionPanelPrefab());
		Host.RegisterResource("Panel/KadaiPanel", KadaiPanelPrefab());
	}

	static GameObject MissionPanelPrefab()
	{
		GameObject root = Build.Root("MissionPanel", typeof(MissionPanel));
		MissionPanel panel = root.GetComponent<MissionPanel>();
		panel.dragPanel = Build.Child<UIDraggablePanel>(root, "DragPanel");
		panel.uiGrid = Build.Child<UIGrid>(panel.dragPanel.gameObject, "MissionGrid");
		panel.uiGrid.arrangement = UIGrid.Arrangement.Vertical;
		MissionItem item = Build.Root("MissionItem", typeof(MissionItem)).GetComponent<MissionItem>();
		item.textLabel = Build.Label(item.gameObject, "Label");
		item.completeMark = Build.Child<UISprite>(item.gameObject, "CompleteMark");
		item.newIcon = Build.Child(item.gameObject, "NewIcon", typeof(UISprite));
		item.newIcon.SetActive(false);
		item.completeMark.gameObject.SetActive(false);
		panel.missionPrefabs = Build.Prefab(item.gameObject);
		panel.missionList = new MissionData[42];
		for (int i = 0; i < 42; i++) panel.missionList[i] = new MissionData { missionText = "Mission " + i };
		MissionCheckboxButton all = Tab(root, "AllButton", MissionPanel.FILTER_TYPE.ALL);
		MissionCheckboxButton complete = Tab(root, "CompleteButton", MissionPanel.FILTER_TYPE.COMPLETE);
		MissionCheckboxButton none = Tab(root, "NoneCompleteButton", MissionPanel.FILTER_TYPE.NONE_COMPLETE);
		panel.completeButton = none.targetButton = complete.GetComponent<UICheckbox>();
		panel.noneCompleteButton = complete.targetButton = all.targetButton = none.GetComponent<UICheckbox>();
		OrenoMinatoButton oreno = Build.Button(root, "OrenoMinatoButton", typeof(OrenoMinatoButton)).GetComponent<OrenoMinatoButton>();
		oreno.newIcon = panel.orenoNewIcon = Build.Child(oreno.gameObject, "NewIcon", typeof(UISprite));
		Build.Button(root, "MissionCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		return Build.Prefab(root);
	}

	static MissionCheckboxButton Tab(GameObject root, string name, MissionPanel.FILTER_TYPE type)
	{
		MissionCheckboxButton tab = Build.Button(root, name, typeof(UICheckbox), typeof(MissionCheckboxButton)).GetComponent<MissionCheckboxButton>();
		tab.parentPanel = root.GetComponent<MissionPanel>();
		tab.type = type;
		return tab;
	}

	// the oreno minato panel: grades at 10, 30 and 50 mission points; a click on it toggles the point bar
	static GameObject KadaiPanelPrefab()
	{
		GameObject root = Build.Root("KadaiPanel", typeof(KadaiPanel), typeof(OrenoMinatoPanel), typeof(BoxCollider));
		OrenoMinatoPanel panel = root.GetComponent<OrenoMinatoPanel>();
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
		panel.pointBar = Build.Child(root, "PointBar");
		Build.Button(root, "KadaiCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		return Build.Prefab(root);
	}

	// the scene's MissionButton (and OrenoMinatoButton) open their panels through NGUI; no script of the game does
	internal static void Open(string button, UiPanelManager.UI_PANEL panel)
	{
		Click(button);
		GameManager.Instance.GetUiPanelManager().PopupPanel(panel);
		Host.Step();
	}

	internal static void Plays(int count)
	{
		for (int i = 0; i < count; i++) StatisticsManager.Instance.AddTotalPlayCount();
	}

	// a round on stage 0 with a ticket: the ei dried at once and pulled down, the first ones of the four
	internal static void PlayRound(int pulls)
	{
		DataManager.Instance.AddTicket(1);
		StartRoundByClicks();
		Host.Run(1f);
		Dry();
		Host.Run(0.5f);	// 2 s in all since the drying time
		for (int i = 0; i < pulls; i++) Pull(Places[i]);
		Host.Run(2f);
	}

	// the listed missions: text, "done" by the complete mark, "new" by the new mark
	static string[] Listed()
	{
		List<string> list = new List<string>();
		foreach (MissionItem item in GameObject.Find("MissionGrid").GetComponentsInChildren<MissionItem>(false))
			list.Add(item.textLabel.text + (item.completeMark.gameObject.activeSelf ? " done" : "") + (item.newIcon.activeSelf ? " new" : ""));
		return list.ToArray();
	}

	static bool Checked(string tab)
	{
		return Find<UICheckbox>(tab).isChecked;
	}

	[Fact]
	public void ARoundThatClearsAMissionLightsTheMissionButtonAndListsItAsNew()
	{
		StartMainScene();
		Click("HelpCloseButton");
		Plays(4);
		GameObject icon = GameObject.Find("MissionButton").transform.FindChild("NewIcon").gameObject;
		Assert.False(icon.activeSelf);

		PlayRound(4);
		Assert.NotNull(GameObject.Find("ResultPanel(Clone)"));
		Assert.True(icon.activeSelf);

		Open("MissionButton", UiPanelManager.UI_PANEL.MISSION);
		Assert.False(icon.activeSelf);
		Assert.True(Checked("CompleteButton"));
		Assert.Equal(new[] { "Mission 3  (10pt) done new" }, Listed());

		Click("MissionCloseButton");
		Open("MissionButton", UiPanelManager.UI_PANEL.MISSION);
		Assert.True(Checked("NoneCompleteButton"));
		Assert.Equal(41, Listed().Length);
		Assert.DoesNotContain("Mission 3  (10pt)", Listed());
	}

	[Fact]
	public void TheTabsListClearedNewestFirstThenNotClearedThenAll()
	{
		StartMainScene();
		Plays(20);
		MissionManager.Instance.CheckMissionComplete();
		Open("MissionButton", UiPanelManager.UI_PANEL.MISSION);
		Assert.Equal(new[] { "Mission 8  (10pt) done new", "Mission 3  (10pt) done new" }, Listed());

		Click("NoneCompleteButton");
		Host.Step();
		Assert.True(Checked("NoneCompleteButton"));
		Assert.False(Checked("CompleteButton"));
		Assert.Equal(40, Listed().Length);
		Assert.Equal("Mission 0  (10pt)", Listed()[0]);
		Assert.Equal("Mission 41  (30pt)", Listed()[39]);

		Click("AllButton");
		Host.Step();
		Assert.Equal(42, Listed().Length);
		Assert.Equal("Mission 3  (10pt) done", Listed()[3]);
		Assert.Equal("Mission 15  (20pt)", Listed()[15]);

		Click("CompleteButton");
		Host.Step();
		Assert.True(Checked("CompleteButton"));
		Assert.Equal(new[] { "Mission 8  (10pt) done", "Mission 3  (10pt) done" }, Listed());
	}

	[Fact]
	public void NewlyClearedMissionsStayNewAcrossARestartUntilSeen()
	{
		StartMainScene();
		Plays(5);
		MissionManager.Instance.CheckMissionComplete();
		Restart();
		Register();
		StartMainScene();
		Assert.True(GameObject.Find("MissionButton").transform.FindChild("NewIcon").gameObject.activeSelf);

		MissionManager.Instance.CheckMissionComplete();
		Open("MissionButton", UiPanelManager.UI_PANEL.MISSION);
		Assert.Equal(new[] { "Mission 3  (10pt) done new" }, Listed());
	}
}
