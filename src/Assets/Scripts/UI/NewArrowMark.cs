/*
 * Blinks an arrow sprite and a "new" sprite together while it is active, and uses a Java ad plugin
 * for popup ads. Start activates the plugin and requests a popup. Seven seconds after each enable,
 * the object hides itself and requests another popup. Because a hidden object gets no Update
 * calls, that happens once per activation. OnEnable restarts both the blink and the timer.
 */
using UnityEngine;

public class NewArrowMark : MonoBehaviour {
    
    public UISprite arrowSprite;
    public UISprite newSprite;
    private const float ALPHA_SPEED = 5.0f;
    
    private float curTime;
    private bool bShow = true;
	void Start () {
        AndroidJavaClass plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        plugin.CallStatic("activateGF", activity, true, true, true);
        plugin.CallStatic("setPopupProbability", 1);
        plugin.CallStatic("loadPopupAd", activity, "Main Camera");

	}
	
	// Update is called once per frame
	void Update () {

        curTime += Time.deltaTime;
        // The object is deactivated here, yet the blink code below still runs for this frame.
        if (curTime > 7.0f)
        {
            curTime = 0.0f;
            gameObject.SetActive(false);
            AndroidJavaClass plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            plugin.CallStatic("setPopupProbability", 1);
            plugin.CallStatic("loadPopupAd", activity, "Main Camera");
            activity.Dispose();
            playerClass.Dispose();
            plugin.Dispose();

            Debug.Log("gamefeat popup");
        }
        if (bShow)
        {
            arrowSprite.alpha += Time.deltaTime * ALPHA_SPEED;
            newSprite.alpha += Time.deltaTime * ALPHA_SPEED;
            // Only arrowSprite's alpha is tested, and newSprite is set to the same limit. At
            // ALPHA_SPEED 5 each fade takes about 0.2 seconds, so one full blink takes about 0.4
            // seconds.
            if (arrowSprite.alpha > 1.0f)
            {
                arrowSprite.alpha = 1.0f;
                newSprite.alpha = 1.0f;
                bShow = false;
            }
        }
        else
        {
            arrowSprite.alpha -= Time.deltaTime * ALPHA_SPEED;
            newSprite.alpha -= Time.deltaTime * ALPHA_SPEED;
            if (arrowSprite.alpha < 0.0f)
            {
                arrowSprite.alpha = 0.0f;
                newSprite.alpha = 0.0f;
                bShow = true;
            }
        }
	}

    void OnEnable()
    {
        newSprite.alpha = 1.0f;
        arrowSprite.alpha = 1.0f;
        // Starting at alpha 1 with bShow false, the first blink fades out.
        bShow = false;
        curTime = 0.0f;
        Debug.Log("enable arrow");
    }
}
