/*
 * On start, if StatisticsManager reports a daily play, creates an Android Java plugin class,
 * activates it against the current Unity activity, sets its popup probability to 1 and asks it to
 * load a popup ad for "Main Camera". The Java handles are disposed straight after.
 */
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
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            gameFeat.CallStatic("activateGF", activity, true, true, true);
            gameFeat.CallStatic("setPopupProbability", 1); // Probability setting

            gameFeat.CallStatic("loadPopupAd", activity, "Main Camera");
            // Releases the three Java references now that the calls are done.
            activity.Dispose();
            playerClass.Dispose();
            gameFeat.Dispose();

            Debug.Log("gamefeat popup");
        }
    }

    void OnClick()
    {
    }


}
