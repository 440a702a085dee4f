using System.IO;
using UnityEngine;
using Xunit;

public class ScreenShotTests : GameTest
{
	readonly string album;

	// the phone's folders: the app's files four levels down, the camera album at the top
	public ScreenShotTests()
	{
		Application.persistentDataPath = Path.Combine(saveFolder, "Android", "data", "ei", "files");
		album = Directory.CreateDirectory(Path.Combine(saveFolder, "DCIM", "Camera")).FullName;
		Host.RegisterResource("Panel/ScreenShotPanel_default", ScreenShotPanelPrefab());
		GameObject wait = Build.Root("WaitPanel", typeof(WaitPanel));
		wait.GetComponent<WaitPanel>()._label = Build.Label(wait, "Label");
		Host.RegisterResource("Panel/WaitPanel", Build.Prefab(wait));
		StartMainScene();
		Click("HelpCloseButton");
		GameObject panel = Build.Child(GameObject.Find("UI Root"), "CameraPanel");
		ScreenShotCameraButton camera = Build.Button(panel, "ScreenShotCameraButton", typeof(ScreenShotCameraButton)).GetComponent<ScreenShotCameraButton>();
		camera.uiTexutreOB = Build.Child(panel, "CameraDescTexture", typeof(UITexture));
		camera.closeButton = Build.Button(panel, "CameraCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>();
		camera.closeButton.parentPanel = panel;
		Host.Run(0.2f);
		LogOut();
	}

	// the logins of the Twitter and Facebook stand-ins, which their statics keep from test to test, undone
	static void LogOut()
	{
		TwitterAndroid.logout();
		FacebookAndroid.logout();
	}

	// the screenshot, its texture, close and next buttons; the upload panel with its check boxes, comment and button
	static GameObject ScreenShotPanelPrefab()
	{
		GameObject root = Build.Root("ScreenShotPanel", typeof(ScreenShotPanel));
		ScreenShotPanel shot = root.GetComponent<ScreenShotPanel>();
		shot.uiTexture = Build.Child<UITexture>(root, "ScreenShotTexture");
		Build.Button(root, "ScreenShotCloseButton", typeof(CloseDestroyButton)).GetComponent<CloseDestroyButton>().parentPanel = root;
		SocialUploadPanel upload = Build.Child<SocialUploadPanel>(root, "SocialUploadPanel");
		shot.uploadPanel = upload.gameObject;
		upload.parentPanel = root;
		upload.uiTexture = Build.Child<UITexture>(upload.gameObject, "UploadTexture");
		ScreenShotNextButton next = Build.Button(root, "ScreenShotNextButton", typeof(ScreenShotNextButton)).GetComponent<ScreenShotNextButton>();
		next.socialPanel = upload;
		next.uiTexture = shot.uiTexture;
		SocialUploadButton button = Build.Button(upload.gameObject, "SocialUploadButton", typeof(SocialUploadButton)).GetComponent<SocialUploadButton>();
		button.parentPanel = root;
		button.uiTexture = upload.uiTexture;
		button.facebookCheck = Check(upload.gameObject, "FacebookCheck");
		button.twitterCheck = Check(upload.gameObject, "TwitterCheck");
		button.twitterCheck.gameObject.AddComponent<TwitterCheckButton>();
		button.albumCheck = Check(upload.gameObject, "AlbumCheck");
		button.input = Build.Child<UIInput>(upload.gameObject, "SocialInputBox", typeof(SocialInputBox));
		button.input.label = Build.Label(button.input.gameObject, "Label");
		button.input.GetComponent<SocialInputBox>().input = button.input;
		return Build.Prefab(root);
	}

	static UICheckbox Check(GameObject parent, string name)
	{
		UICheckbox check = Build.Button(parent, name, typeof(UICheckbox)).GetComponent<UICheckbox>();
		check.startsChecked = false;
		return check;
	}

	// the camera button (its first click hides the description), the screenshot, the upload panel, the comment typed
	static void TakeScreenShotAndWrite(string comment)
	{
		Click("ScreenShotCameraButton");
		Host.Step();
		Click("ScreenShotCameraButton");
		Host.Step();
		Click("ScreenShotNextButton");
		Host.Step();
		Find<UIInput>("SocialInputBox").text = comment;
		Find<UIInput>("SocialInputBox").Submit();
	}

	[Fact]
	public void CameraButtonFlashesCapturesAndSavesTheScreenShotToTheAlbumAsJpeg()
	{
		Click("ScreenShotCameraButton");
		Host.Step();
		Assert.False(GameObject.Find("CameraDescTexture"));
		Assert.False(GameObject.Find("ScreenShotPanel(Clone)"));
		Click("ScreenShotCameraButton");
		Host.Step();
		Assert.Single(GUI.drawn); // the flash
		Assert.False(GameObject.Find("CameraPanel"));
		Assert.False(GameObject.Find("MainPanel"));
		Assert.Contains(GameManager.Instance.GetSoundManager().effectSource.played, c => c.name == "SE_CAMERA");
		Texture shot = Find<UITexture>("ScreenShotTexture").mainTexture;
		Assert.Equal(640, shot.width);
		Assert.Equal(1136, shot.height);
		Assert.False(GameObject.Find("SocialUploadPanel"));
		Host.Run(0.5f);
		Assert.Empty(GUI.drawn);

		Click("ScreenShotNextButton");
		Host.Step();
		Assert.Same(shot, Find<UITexture>("UploadTexture").mainTexture);
		Click("AlbumCheck");
		Click("SocialUploadButton");
		Host.Step();
		byte[] jpeg = File.ReadAllBytes(Assert.Single(Directory.GetFiles(album, "ei_screenshot_*.jpg")));
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg[..2]);
		Assert.Contains(Host.log, l => l.StartsWith("AndroidJavaClass android.media.MediaScannerConnection.scanFile"));
		Assert.False(GameObject.Find("ScreenShotPanel(Clone)"));
		Assert.True(GameObject.Find("MainPanel"));
		Assert.False(GameObject.Find("WaitPanel(Clone)"));
	}

	[Fact]
	public void TwitterPostIsCountedAsSocialUploadAndClearsTheMission()
	{
		TakeScreenShotAndWrite("my ei");
		Click("TwitterCheck");
		Host.Step();
		Click("SocialUploadButton");
		Assert.True(GameObject.Find("WaitPanel(Clone)"));
		Host.Run(0.2f);
		Assert.Contains(Host.log, l => l.StartsWith("TwitterAndroid.postStatusUpdate \"my ei\""));
		Assert.Equal("Uploaded.", Find<UILabel>("MessageLabel").text);
		Assert.False(GameObject.Find("WaitPanel(Clone)"));
		Assert.False(GameObject.Find("ScreenShotPanel(Clone)"));
		Assert.Equal(1, StatisticsManager.Instance.GetSocialCount());
		Assert.True(MissionManager.Instance.IsNewClearMission(2));
	}

	// the login, then the publish permission, then the post
	[Fact]
	public void FacebookPostAfterLoginAndPermissionIsCountedAsSocialUpload()
	{
		TakeScreenShotAndWrite("my ei");
		Click("FacebookCheck");
		Click("SocialUploadButton");
		Host.Run(0.3f);
		Assert.Contains(Host.log, l => l.StartsWith("Facebook.postImage \"my ei\""));
		Assert.Equal("Uploaded.", Find<UILabel>("MessageLabel").text);
		Assert.False(GameObject.Find("ScreenShotPanel(Clone)"));
		Assert.Equal(1, StatisticsManager.Instance.GetSocialCount());
	}

	[Fact]
	public void FailedPostShowsTheFailureMessageAndIsNotCounted()
	{
		TakeScreenShotAndWrite("my ei");
		Click("TwitterCheck");
		Host.Step();
		Click("SocialUploadButton");
		LogOut(); // the login ran out before the post arrived
		Host.Run(0.2f);
		Assert.Equal("The upload failed.", Find<UILabel>("MessageLabel").text);
		Assert.False(GameObject.Find("WaitPanel(Clone)"));
		Assert.False(GameObject.Find("ScreenShotPanel(Clone)"));
		Assert.Equal(0, StatisticsManager.Instance.GetSocialCount());
	}
}
