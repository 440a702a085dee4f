using UnityEngine;

public class TouchToNextScene : MonoBehaviour {
    public GameObject minatoPanel;

	// Use this for initialization
	void Awake () {

	}

    void Start()
    {
        if (StatisticsManager.Instance.IsDailyPlay() == true)
        {
            AndroidJavaClass gameFeat = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activtyObj = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            gameFeat.CallStatic("activateGF", activtyObj, true, true, true);
            gameFeat.CallStatic("setPopupProbability", 1); // Probability setting

            gameFeat.CallStatic("loadPopupAd", activtyObj, "Main Camera");
            activtyObj.Dispose();
            playerClass.Dispose();
            gameFeat.Dispose();

            Debug.Log("gamefeat popup");
        }
    }

    void OnClick()
    {
    }


}
