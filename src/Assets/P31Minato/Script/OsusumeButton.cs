/*
 * Button that cycles its sprite every 2.5 seconds and, on Android, opens a plugin's offer wall
 * when clicked. Start activates the plugin with the current Unity activity. The plugin's open and
 * close callbacks hide and restore the banner through GameManager.
 */
using UnityEngine;

public class OsusumeButton : MonoBehaviour {
	
	public UISprite buttonSprite;
	public string[] spriteName;
	
	private float curTime = 0.0f;
	// Use this for initialization
	void Start ()
	{
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
        AndroidJavaClass cls_UnityActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj_Activity = cls_UnityActivity.GetStatic<AndroidJavaObject>("currentActivity");
        bool enableLandpScape = true, enablePortrait = true; // ゲームフィーチャーウォールのサポート向き設定
        bool enableNotification = true; // 通知マネージャ機能の有効化設定
        cls_UnityPlayer.CallStatic("activateGF", obj_Activity, enableLandpScape,enablePortrait, enableNotification);

	}
	
	// Update is called once per frame
	void Update ()
	{
		curTime += Time.deltaTime;
		// The timer restarts at zero after each swap, so any overshoot past 2.5 seconds is dropped
		// and the sprite changes at most once per interval.
		if( curTime > 2.5f )
		{
			curTime = 0.0f;
			// Alternates between spriteName[0] and a random other entry; Random.Range with int
			// bounds excludes the upper bound, so index 0 is never picked here.
			if( buttonSprite.spriteName == spriteName[0])
			{
				buttonSprite.spriteName = spriteName[Random.Range(1, spriteName.Length)];
			}
			else
			{
				buttonSprite.spriteName = spriteName[0];
			}
		}
	}
	
	void OnClick()
    {
        AndroidJavaObject controller = new AndroidJavaObject(
            "jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");

        AndroidJavaClass cls_UnityActivity = new AndroidJavaClass
            ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj_Activity = cls_UnityActivity.GetStatic<AndroidJavaObject>("currentActivity");
        controller.Call("show", obj_Activity); // ゲームフィーチャーウォールの呼び出し
    }

    // ゲームフィーチャーウォールが閉じられたときに呼ばれ
    void didCloseGameFeat(string msg)
    {
        Debug.Log(msg);
		GameManager.Instance.ShowFluctBanner();
    }

    // ゲームフィーチャーウォールが開かれたときに呼ばれる
    void didShowGameFeat(string msg)
    {
        Debug.Log(msg);
		GameManager.Instance.HideFluctBanner();
    }
}
