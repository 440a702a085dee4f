/*
 * Starts a game-selection plugin with this object's name and opens a Java app wall when clicked.
 * didGetButtonImage reads a button image from a file path, loads it into a texture and shows it on
 * the "Texture" child.
 */
using UnityEngine;
using System.IO;

public class MoreAppsButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameSelectionUnityPlugin.showGameSelection(gameObject.name);
	}

    void OnClick() {
        AndroidJavaClass plugin = new AndroidJavaClass("com.amoad.amoadsdk.unity.WallPlugin");
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        plugin.CallStatic("showWall", activity);
        activity.Dispose();
        playerClass.Dispose();
        plugin.Dispose();
        Debug.Log("moreapp click");
    }

    void didGetButtonImage(string imagePath) {
        Debug.Log("didGetButtonImage");
        // LoadImage replaces the 227x68 starting size with the size of the decoded image.
        Texture2D texture = new Texture2D(227, 68, TextureFormat.RGBA32, false);
        byte[] bytes = File.ReadAllBytes(imagePath);
        // A child named "Texture" must exist, or FindChild returns null and this call throws.
        gameObject.transform.FindChild("Texture").gameObject.SetActive(true);
        texture.LoadImage(bytes);
        gameObject.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = texture;
    }
}
