/*
 * Spawns fly enemies on a timer, with a weather-based chance, and caps how many are alive
 * according to the current stage. Spawned enemies are tracked so that EiSpawnManager can scale
 * musikui odds through GetFlyCount, and they register in Awake so the manager exists before other
 * Start methods run.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawnManager : MonoBehaviour 
{
	public GameObject[]			enemyPrefabs;

	public float				checkTime = 10.0f;
	public float				fineAppearProbablity = 0.7f;
	public float				cloudAppearProbablity = 0.5f;
	public float				rainAppearProbablity = 0.3f;
	public float				thunderAppearProbablity = 0.0f;
	public int					limitSpawnCount = 3;

	List<GameObject>			enemyList;
	float						curTime;
	/// <summary>
	/// A spawn check fires when curTime reaches this random 10 to 30 seconds plus checkTime.
	/// </summary>
	float						randomTime;

	void Awake()
	{
		GameManager.Instance.SetEnemySpawnManager(this);
		enemyList = new List<GameObject>();
	}

	void Start ()
	{
		randomTime	= Random.Range(10.0f, 30.0f);
	}

	void Update ()
	{
		int stage			= (int)GameManager.Instance.GetStage();

		if(curTime >= randomTime + checkTime)
		{
			// With stage 0 and limitSpawnCount 3, at most 4 flies are alive. While capped, the
			// timer is not reset, so the check repeats every frame until one is released.
			if(enemyList.Count >= stage+1+limitSpawnCount)
			{
				// max count over
			}
			else
			{
				float probablity = 0.0f;
				WeatherManager.WEATHER weather = GameManager.Instance.GetWeatherManager().GetWeather();
				switch(weather)
				{
				case WeatherManager.WEATHER.WEATHER_FINE:probablity = fineAppearProbablity; break;
				case WeatherManager.WEATHER.WEATHER_CLOUD:probablity = cloudAppearProbablity; break;
				case WeatherManager.WEATHER.WEATHER_RAIN:probablity = rainAppearProbablity; break;
				case WeatherManager.WEATHER.WEATHER_THUNDER:probablity = thunderAppearProbablity; break;
				}
				// The roll covers 0..100, so fine weather at 0.7 spawns when the roll is below 70,
				// which is 70 of 101 values.
				int random = Random.Range(0, 101);
				if(random < probablity*100)
				{
					CreateEnemy();
				}
				curTime = 0.0f;
				randomTime	= Random.Range(10.0f, 30.0f);
			}
		}
		curTime += Time.deltaTime;
	}

	public void CreateEnemy()
	{
		// Screen coordinates just off the bottom-left corner, converted to world space with z
		// forced to 0.
		Vector3 createPosition = new Vector3(-20.0f, -30.0f, 0.0f);
		createPosition = GameManager.Instance.GetMainCamera().ScreenToWorldPoint(createPosition);
		createPosition.z = 0;

		GameObject newObject = GameObject.Instantiate(enemyPrefabs[0], createPosition, Quaternion.identity) as GameObject;
		newObject.GetComponent<FlyObject>().Init(this);

		enemyList.Add(newObject);
	}

	public void ReleaseEnemy(GameObject _ob)
	{
		enemyList.Remove(_ob);
		Destroy(_ob);
	}

	public void Reset()
	{
		foreach(GameObject ob in enemyList)
		{
			Destroy(ob);
		}

		enemyList.Clear();
	}

	public int GetFlyCount()
	{
		return enemyList.Count;
	}
}
