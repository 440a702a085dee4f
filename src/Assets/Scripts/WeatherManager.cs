/*
 * Picks a weather for a stage by weighted random draw, spawns the matching background prefab,
 * records the choice in statistics and starts or stops ambient sound for it. DetermineWeater or
 * SetWeather sets weatherIndex, which GetWeather and EnvironmentSoundStart then read, so one of
 * them must run first. backGroundList is indexed in WEATHER order, so it needs one prefab for each
 * weather before WEATHER_MAX.
 */
using UnityEngine;

/// <summary>
/// Relative weights for one stage. They need not add up to 1, because the draw scales by their sum.
/// </summary>
[System.Serializable]
public class WeatherProbablity 
{
	public float fine;
	public float cloud;
	public float rain;
	public float thunder;
	
}

public class WeatherManager : MonoBehaviour
{
	public enum WEATHER 
	{
		WEATHER_FINE,
		WEATHER_CLOUD,
		WEATHER_RAIN,
		WEATHER_THUNDER,
		WEATHER_MAX,
	}
	
	public GameObject[] backGroundList;
	
	GameObject background;
	
	WEATHER weatherIndex;
	public WeatherProbablity[] weatherTableByStage;

	Vector3 spawnPosition;
	
	public WEATHER testWeather;
	
	void Awake ()
	{		
		GameManager.Instance.SetWeatherManager(this);
		spawnPosition = new Vector3(0, 0, 1000);
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	public void DetermineWeater (int stage)
	{
		if (background)
			Destroy (background);
		
		// Stages past the end of the table reuse the last row after logging an error.
		if (stage >= weatherTableByStage.Length)
		{
			stage = weatherTableByStage.Length - 1;
			Debug.LogError("error");
		}
		
		float total = weatherTableByStage[stage].fine  + weatherTableByStage[stage].cloud + weatherTableByStage[stage].rain + weatherTableByStage[stage].thunder;
		float [] weatherInfo = new float[(int)WEATHER.WEATHER_MAX]; 
		weatherInfo[0] = weatherTableByStage[stage].fine;
		weatherInfo[1] = weatherTableByStage[stage].cloud;
		weatherInfo[2] = weatherTableByStage[stage].rain;
		weatherInfo[3] = weatherTableByStage[stage].thunder;
		
		float bound = 0.0f;
		
		// Weighted draw: with weights 50, 30, 15 and 5 the total is 100, and a value of 62 passes
		// the fine bound of 50 and stops at the cloud bound of 80. The comparison is inclusive, so
		// if every weight is 0 the draw returns 0 and fine is chosen.
		float randValue = Random.Range (0.0f, total);

		for (int i=0; i<(int)WEATHER.WEATHER_MAX; i++)
		{
			bound += weatherInfo[i];
			
			if (randValue <= bound)
			{
				weatherIndex = (WEATHER)i;
				break;
			}
		}
		
		switch (weatherIndex)
		{
		case WEATHER.WEATHER_FINE:
			background = Instantiate (backGroundList[(int)WEATHER.WEATHER_FINE], spawnPosition, Quaternion.identity) as GameObject;
			break;
			
		case WEATHER.WEATHER_CLOUD:
			background = Instantiate (backGroundList[(int)WEATHER.WEATHER_CLOUD], spawnPosition, Quaternion.identity) as GameObject;
			break;
			
		case WEATHER.WEATHER_RAIN:
			background = Instantiate (backGroundList[(int)WEATHER.WEATHER_RAIN], spawnPosition, Quaternion.identity) as GameObject;
			break;
			
		case WEATHER.WEATHER_THUNDER:
			background = Instantiate (backGroundList[(int)WEATHER.WEATHER_THUNDER], spawnPosition, Quaternion.identity) as GameObject;
			break;
		}
		
		// Scale and local position are set after spawning, so they override the spawn position
		// passed to Instantiate.
		background.transform.localScale = new Vector3(2.1f, 2.1f, 2.1f);
		background.transform.localPosition = new Vector3(0, -170f, 1000);
		StatisticsManager.Instance.AddWeatherPlayCount(weatherIndex);
		
		Debug.Log(weatherIndex);
	}
	
	public WEATHER GetWeather () 
	{
		return weatherIndex;
	}

	/// <summary>
	/// Sets the weather directly and spawns its background the same way, without the random draw or
	/// the play-count statistics.
	/// </summary>
	public void SetWeather (WEATHER type)
	{
		weatherIndex = type;
		
		switch (weatherIndex)
		{
		case WEATHER.WEATHER_FINE:
			background = Instantiate (backGroundList[(int)WEATHER.WEATHER_FINE], spawnPosition, Quaternion.identity) as GameObject;
			break;
			
		case WEATHER.WEATHER_CLOUD:
			background = Instantiate (backGroundList[(int)WEATHER.WEATHER_CLOUD], spawnPosition, Quaternion.identity) as GameObject;
			break;
			
		case WEATHER.WEATHER_RAIN:
			background = Instantiate (backGroundList[(int)WEATHER.WEATHER_RAIN], spawnPosition, Quaternion.identity) as GameObject;
			break;
			
		case WEATHER.WEATHER_THUNDER:
			background = Instantiate (backGroundList[(int)WEATHER.WEATHER_THUNDER], spawnPosition, Quaternion.identity) as GameObject;
			break;
		}
		
		
		background.transform.localScale = new Vector3(2.1f, 2.1f, 2.1f);
		background.transform.localPosition = new Vector3(0, -170f, 1000);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void EnvironmentSoundStart ()
	{
		switch (weatherIndex)
		{
		case WEATHER.WEATHER_FINE:
			// Fine weather picks one of two ambient tracks with even odds: 0 to 49 plays FINE, and
			// 50 to 99 plays FINE_2.
			int random = Random.Range(0, 100);

			if (random < 50)
				GameManager.Instance.GetSoundManager().PlayEnvironment(SoundManager.ENVIRONMENT_SOUND_TYPE.FINE);
			else 
				GameManager.Instance.GetSoundManager().PlayEnvironment(SoundManager.ENVIRONMENT_SOUND_TYPE.FINE_2);
			
			break;
			
			case WEATHER.WEATHER_CLOUD:
			GameManager.Instance.GetSoundManager().PlayEnvironment(SoundManager.ENVIRONMENT_SOUND_TYPE.CLOUD);
			break;
			
			case WEATHER.WEATHER_RAIN:
			// Rain and thunder share the rain ambience.
			case WEATHER.WEATHER_THUNDER:
			GameManager.Instance.GetSoundManager().PlayEnvironment(SoundManager.ENVIRONMENT_SOUND_TYPE.RAIN);
			break;
		}
	}
	
	public void EnvironmentSoundStop ()
	{
		GameManager.Instance.GetSoundManager().StopEnvironment();
	}
}
