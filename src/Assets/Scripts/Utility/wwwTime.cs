/*
 * Asks a web server for the current time by reading the Date header of its HTTP response, and
 * reports it through the caller's callback. GetTime stores the callback, starts the request
 * coroutine and notes the start time. Update gives up after 3 seconds and reports false. Both
 * failure paths pass 1 January 1990.
 */
using UnityEngine;
using System.Collections;
using System;

public class wwwTime : MonoBehaviour 
{
	public delegate void timeCallBack (bool bSuc, DateTime dt);
	
	timeCallBack callBackFunc;
	
	WWW mainWWW;
	
	bool bRequest;
	float oldTime;
	
	// Use this for initialization
	void Awake () 
	{
		DontDestroyOnLoad(this);
		bRequest = false;	
		
		GameManager.Instance.SetWwwTime(this);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (bRequest)
		{
			if (Time.time - oldTime > 3.0f )
			{
				DateTime dt = new DateTime(1990, 1, 1);
			
				// The coroutine is stopped first so it cannot also invoke the callback for a
				// request that has been abandoned.
				StopAllCoroutines();
				mainWWW.Dispose();
				callBackFunc(false, dt);
				bRequest = false;
			}
		}
	}
	
	public void GetTime (timeCallBack callBack)
	{
		callBackFunc = callBack;
		
		StartCoroutine(GetWWWTime());
		bRequest = true;
		oldTime = Time.time;
	}
	
	IEnumerator GetWWWTime()
    {
        Debug.Log("GetWWWTIMe");
        mainWWW = new WWW("http://wwp.greenwichmeantime.com/time/scripts/clock-8/runner.php?tz=gmt");
        
        yield return mainWWW;
     
        if (mainWWW.error == null || mainWWW.error == string.Empty)
		{
			Debug.Log("ok");
         	Debug.Log("GetWWWTIMe complete" );
			
			DateTime dt = DateTime.Parse(mainWWW.responseHeaders["DATE"]).ToUniversalTime();
			
			callBackFunc(true, dt);
			bRequest = false;
		}
		else
		{
			Debug.Log(mainWWW.error);
			
			DateTime dt = new DateTime(1990, 1, 1);
			
			callBackFunc(false, dt);
			bRequest = false;
		}
		mainWWW.Dispose();
    }
}
