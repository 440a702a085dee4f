/*
 * Drives the camera screen from the main panel. The first shutter click hides the description; the
 * second flashes, captures a 640×1136 texture and shows it. The next button carries that same
 * texture to the upload panel, whose upload button saves it to the album or posts it. Every test
 * begins in the constructor, which places the app's data path inside saveFolder, creates the
 * camera album, opens the camera screen and logs both social plugins out. The social tests check
 * the host log, the message label, the closed panels and StatisticsManager's social count.
 */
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
		// FullName gives the absolute album path that the jpeg search later lists.
		album = Directory.CreateDirectory(Path.Combine(saveFolder, "DCIM", "Camera")).FullName;
		StartMainScene();
		Click("HelpCloseButton");
		Click("CameraButton");
		Host.Step();
		LogOut();
	}

	// the logins of the Twitter and Facebook stand-ins, which their statics keep from test to test, undone
	static void LogOut()
	{
		TwitterAndroid.logout();
		FacebookAndroid.logout();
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
		// Setting the text and then calling Submit makes the comment reach the post, which logs it
		// in quotes.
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
		// Exactly one GUI draw follows the capture click; after half a second none are left.
		Assert.Single(GUI.drawn); // the flash
		Assert.False(GameObject.Find("CameraDescPanel(Clone)"));
		Assert.False(GameObject.Find("MainPanel"));
		Assert.Contains(GameManager.Instance.GetSoundManager().effectSource.played, c => c.name == "SE_CAMERA");
		Texture shot = Find<UITexture>("ScreenShotTexture").mainTexture;
		Assert.Equal(640, shot.width);
		Assert.Equal(1136, shot.height);
		Color[] pixels = ((Texture2D)shot).GetPixels();	// the stand-in's screen, read after the frame: blank
		Assert.Equal(Color.black, pixels[0]);
		Assert.Equal(Color.black, pixels[pixels.Length - 1]);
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
		// 0xFF 0xD8 is the JPEG start-of-image marker, so the saved file is real JPEG data.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg[..2]);
		// The album save also asks the Android media scanner to index the new file.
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
		// The wait panel shows at once and is gone once the post's result arrives within 0.2 s.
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
		// The longer 0.3 s run leaves room for the login and permission steps before the post.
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
		// A failed post shows the failure message, closes both panels and leaves the social count
		// at 0.
		Assert.Equal(0, StatisticsManager.Instance.GetSocialCount());
	}
}
