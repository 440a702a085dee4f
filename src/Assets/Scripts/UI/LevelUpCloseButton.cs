/*
 * On click, unloads unused assets, asks a Java ad plugin through JNI to load a popup ad for the
 * current Android activity, and sets the game manager's popup flag.
 */
using UnityEngine;

public class LevelUpCloseButton : MonoBehaviour {

    void Awake()
    {

    }

    void OnClick()
    {
        Resources.UnloadUnusedAssets();


        AndroidJavaClass plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        plugin.CallStatic("activateGF", activity, true, true, true);
        plugin.CallStatic("setPopupProbability", 1);
        plugin.CallStatic("loadPopupAd", activity, "Main Camera");
        // These calls release the JNI references created above.
        activity.Dispose();
        playerClass.Dispose();
        plugin.Dispose();

        Debug.Log("gamefeat popup");
        GameManager.Instance.bShowPopupAd = true;
    }
}
